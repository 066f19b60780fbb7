// Stand-in for Unity's UnityEngine.Application, Screen, SystemLanguage, Handheld and AndroidActivityIndicatorStyle.
namespace UnityEngine
{
    public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42 }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
    }

    // The phone's screen: 640 x 960 pixels, origin bottom-left.
    public static class Screen
    {
        public static int width => 640;
        public static int height => 960;
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    // The phone's spinner: nothing here draws it.
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}
