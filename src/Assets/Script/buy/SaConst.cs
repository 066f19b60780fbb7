// Game constants: the coin shop's packs and the rewards of a first win
public static class SaConst
{
    // In-app products of the coin shop, one a pack: price in dollars and coins given
    public static string[] skus = {
        "com.example.crazydentist2match3game.coins1",
        "com.example.crazydentist2match3game.coins2",
        "com.example.crazydentist2match3game.coins3",
        "com.example.crazydentist2match3game.coins4"
    };
    public static float[] money = { 0.99f, 1.99f, 4.99f, 9.99f };
    public static int[] buyCoins = { 300, 800, 2500, 6000 };

    // Coins for winning a level the first time, by stars 0..3: levels 1-10, then the rest
    public static int[] starsToCoinsLevelSMTenCount = { 0, 10, 20, 30 };
    public static int[] starsToCoinsLevelBGTenCount = { 0, 20, 30, 50 };

    // Revives bought in the current level (continue with coins)
    public static int rebornNO = 0;
}
