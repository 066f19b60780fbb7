// Lives over time, Facebook friends, the game's server and mail, with the server stand-in on a
// loopback port and the Facebook stand-in's player and friends set per run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Scene paths passed to the "click" and "show" commands and matched by Text; the panels opened
    /// at run time carry the "(Clone)" suffix in their paths.
    /// </summary>
    const string Setting = "Canvas/SettingPanel(Clone)";
    const string Life = "Canvas/LifePanel(Clone)";
    const string Send = "Canvas/SendFB(Clone)";
    const string Mail = "Canvas/MailBox(Clone)";
    const string LifeButton = "Canvas/topPanel/commonTopUiPanel/lifeButton";
    const string Hearts = "Canvas/topPanel/commonTopUiPanel/commonBgLaout/energyBgSp";
    /// <summary>
    /// Players are written as "id:name" for FB_USER and FB_FRIENDS; Friends names three others, so
    /// with two names per row the send dialog fills Cell0 left and right and Cell1 left.
    /// </summary>
    const string Anna = "1002:Anna";
    const string Me = "1001:Local Player";
    const string Friends = "1002:Anna,1003:Ben,1004:Chloe";

    // The server stand-in; the game's settings point at it until disposed.
    sealed class Server : IDisposable
    {
        /// <summary>
        /// Kept for the life of the object so Restart can bring a new host up at the address
        /// already stored in GAME_SERVER_URL.
        /// </summary>
        readonly int port;
        IDisposable host;

        public Server()
        {
            // Binding port 0 lets the system pick a free loopback port; the listener is stopped at
            // once so GameServerHost can bind that same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = GameServerHost.Start(port);
            // Environment variables are process-wide, so every GameRun made while this object
            // lives sees this URL.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        }

        // A fresh server on the same port: every key and mail is forgotten.
        public void Restart()
        {
            // The old host is disposed first to free the port; the game keeps its saved key, which
            // the new host does not know, and AWrongKeyLogsOutWithTheMessage relies on that.
            host.Dispose();
            host = GameServerHost.Start(port);
        }

        public void Dispose()
        {
            host.Dispose();
            // Also clears the player, friends and promotion variables that Player and the tests
            // set, so a later test that makes a Server starts without them.
            foreach (string name in new[] { "GAME_SERVER_URL", "FB_USER", "FB_FRIENDS", "FB_PROMO_CODES" })
            {
                Environment.SetEnvironmentVariable(name, null);
            }
        }
    }

    // A player (Facebook "id:name") on the level map, with that folder's saved data when given.
    static GameRun Player(string user, string folder = null, string friends = "1001:Local Player,1002:Anna,1003:Ben")
    {
        Environment.SetEnvironmentVariable("FB_USER", user);
        // The user is cut out of the friend list wherever it sits: for "1002:Anna" the default
        // list becomes "1001:Local Player,1003:Ben", and for "1001:Local Player" it becomes
        // "1002:Anna,1003:Ben"; Friends has no "1001" entry and passes unchanged.
        Environment.SetEnvironmentVariable("FB_FRIENDS", friends.Replace(user + ",", "").Replace("," + user, ""));
        GameRun game = new GameRun(folder);
        game.Set("playGameTimes", 1);
        // Goes from the title's start button to the map; the waits give each screen time to load
        // before the next click.
        game.Do("wait 1.5", "click Canvas/bg/MiddlePanel/startButton", "wait 0.5", "click Canvas/MiddlePanel/StageButton1", "wait 1");
        return game;
    }

    static void LogIn(GameRun game)
    {
        // The 3.5 s wait covers the login before the panel closes, so later steps already find a
        // key in SaAccount.
        game.Do("click Canvas/settingButton", "click " + Setting + "/facebook", "wait 3.5", "click " + Setting + "/close");
    }

    // The text shown at path (or at the first object whose path ends with it).
    static string Text(string screen, string path) => Regex.Match(screen, Regex.Escape(path) + @" \(\d+,\d+\) ""(.*)""").Groups[1].Value;

    /// <summary>
    /// Expects two-digit minutes before the colon: "04:58" gives 4 * 60 + 58 = 298.
    /// </summary>
    static int Seconds(string mmss) => int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3));

    /// <summary>
    /// A JSON null or missing "key" casts to a null string, which the logout asserts check.
    /// </summary>
    static string Key(GameRun game) => (string)JsonNode.Parse(game.Str("SaAccount"))["key"];

    /// <summary>
    /// Sets the heart count through the game's own UIUserDatasMgr.SetHeart instead of editing saved
    /// data.
    /// </summary>
    static void SetHearts(GameRun game, int hearts) => game.Call("Game", "UIUserDatasMgr", "SetHeart", hearts, true);

    // Changes a saved JSON value between runs.
    static void EditSaved(string folder, string key, Action<JsonNode> edit)
    {
        // prefs.json keeps each value under "strings" as JSON text, so the value is parsed, edited
        // in place by the callback, turned back into a string and the whole file rewritten.
        string file = Path.Combine(folder, "prefs.json");
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
        JsonNode value = JsonNode.Parse((string)prefs["strings"][key]);
        edit(value);
        prefs["strings"][key] = value.ToJsonString();
        File.WriteAllText(file, prefs.ToJsonString());
    }

    [Fact]
    public void HeartsCountDownOnTheMapAndTheFullNotificationWaitsInTheBackground()
    {
        using GameRun game = Player(Me);
        // 20 is below the cap of 25, so the refill timer is running.
        SetHearts(game, 20);
        // Read twice 3 s apart: 1.1 s into a 300 s period the timer shows 296 to 299 s, and the
        // difference may be 2 to 4 s to allow for frame timing.
        int before = Seconds(Text(game.Do("wait 1.1", "show " + Hearts), "energyTime"));
        int after = Seconds(Text(game.Do("wait 3", "show " + Hearts), "energyTime"));
        Assert.InRange(before, 296, 299);
        Assert.InRange(before - after, 2, 4);
        // the hearts shop counts down to full: 4 more hearts of 5 min after the current one
        Assert.StartsWith("24:", Text(game.Do("click " + Hearts + "/addEnergyButton", "show Canvas/BuyEnergyPanel(Clone)"), "fullTime"));
        // Notification 1000 is the energy-full note: a pause schedules it, a resume removes it,
        // and a pause before quitting leaves it scheduled.
        IDictionary<int, string> notes = (IDictionary<int, string>)game.Static("Native", "Native.DDJni", "Notifications");
        game.Do("pause");
        Assert.Contains("Your energy is full", notes[1000]);
        game.Do("resume");
        Assert.False(notes.ContainsKey(1000));
        game.Do("pause", "quit");
        Assert.True(notes.ContainsKey(1000));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void HeartsComeBackOneEveryFiveMinutesUpToTwentyFive()
    {
        // A temporary folder lets several runs share saved data; the finally block deletes it even
        // when an assert fails.
        string folder = Directory.CreateTempSubdirectory("social").FullName;
        try
        {
            using (GameRun game = Player(Me, folder))
            {
                // Closing the run saves 10 hearts together with the heartStamp that the edits
                // below move back.
                SetHearts(game, 10);
            }
            // the next heart was due in 300 s: 1000 s later three came back and the next is due in 200 s
            EditSaved(folder, "SaGameData", d => d["heartStamp"] = (double)d["heartStamp"] - 1000);
            using (GameRun game = Player(Me, folder))
            {
                Assert.Equal(13, game.Int("keyHearts"));
                Assert.StartsWith("03:", Text(game.Do("show " + Hearts), "energyTime"));
                Assert.Equal("13/25", Text(game.Do("show " + Hearts), "energyText"));
            }
            // 100000 s is far more than the 15 hearts * 300 s = 4500 s still missing, so the count
            // stops at 25 and the timer's TimeBg is no longer shown.
            EditSaved(folder, "SaGameData", d => d["heartStamp"] = (double)d["heartStamp"] - 100000);
            using (GameRun game = Player(Me, folder))
            {
                Assert.Equal(25, game.Int("keyHearts"));
                Assert.DoesNotContain("TimeBg", game.Do("wait 1", "show " + Hearts));
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void SettingsSwitchSoundAndLogInAndOutOfFacebookAndTheServer()
    {
        using Server server = new Server();
        using GameRun game = Player(Me);
        // The two toggles are saved as the string "false" under keySound and keyAudio; before the
        // login the button reads Connect.
        string panel = game.Do("click Canvas/settingButton", "click " + Setting + "/sound", "click " + Setting + "/music", "show " + Setting);
        Assert.Equal("false", game.Str("keySound"));
        Assert.Equal("false", game.Str("keyAudio"));
        Assert.Equal("Connect", Text(panel, "fbText"));
        // Once logged in the fbAward badge is hidden; it is back after the logout below.
        panel = game.Do("click " + Setting + "/facebook", "wait 3.5", "show " + Setting);
        Assert.Equal("Log Out", Text(panel, "fbText"));
        Assert.DoesNotContain("fbAward", panel);
        Assert.NotNull(Key(game));
        // Two friends, because Player took the player out of the three-entry default list.
        Assert.Equal(2, JsonNode.Parse(game.Str("SaAccount"))["friends"].AsArray().Count);
        Assert.Contains("\"subType\":1", game.Str("SaMailData"));  // the one-time login reward
        // Cell1 holds the login reward, while Cell0 is the invite row clicked below.
        string box = game.Do("click " + Setting + "/close", "click Canvas/mailButton", "wait 1", "show " + Mail);
        Assert.Equal("Successful login to Facebook, get 500 coins!", Text(box, "Cell1/content"));
        game.Do("click " + Mail + "/table/Cell1/button");  // accepted from its row
        Assert.Equal(500, game.Int("keyCoins"));
        game.Do("click " + Mail + "/table/Cell0/button", "wait 1.5");  // the first row invites friends
        // The native Calls list is joined into one string to look for the invite call and its link
        // prefix.
        Assert.Contains("invite(https://invite.example/app", string.Join(" ", (IEnumerable<string>)game.Static("Native", "Native.UnityFB", "Calls")));
        // Logging out needs no wait: the key is cleared and Connect is shown again straight away.
        panel = game.Do("click " + Mail + "/close", "click Canvas/settingButton", "click " + Setting + "/facebook", "show " + Setting);
        Assert.Null(Key(game));
        Assert.Equal("Connect", Text(panel, "fbText"));
        Assert.Contains("fbAward", panel);
        // logged in again from the lives panel, a settings panel opened later says so
        panel = game.Do("click " + Setting + "/close", "click " + LifeButton, "click " + Life + "/askButton", "wait 3.5", "click " + Send + "/close", "click Canvas/settingButton", "show " + Setting);
        Assert.Equal("Log Out", Text(panel, "fbText"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void TwoPlayersAskForAndSendLivesThroughTheServerAndAnswerInTheMailBox()
    {
        using Server server = new Server();
        // Both of my runs share this folder, so hearts and the asked friends carry over; Anna's
        // run is given no folder.
        string folder = Directory.CreateTempSubdirectory("social").FullName;
        try
        {
            // I ask Anna (not Ben) for lives; asking logs in first
            using (GameRun me = Player(Me, folder))
            {
                SetHearts(me, 3);
                // The 3 hearts were set just before, so 0.5 s later the next life is due in 04:59.
                Assert.Equal("Next life in 04:59", Text(me.Do("click " + LifeButton, "wait 0.5", "show " + Life), "NextLifeTime"));
                // the dialog opens once logged in, before the friends arrive: asked again, it lists them
                Assert.Equal("Gain lives", Text(me.Do("click " + Life + "/askButton", "wait 3.5", "show " + Send), Send + "/title"));
                string list = me.Do("click " + Send + "/close", "click " + Life + "/askButton", "show " + Send);
                Assert.Equal("Anna", Text(list, "Cell0/left/name"));
                Assert.Equal("Ben", Text(list, "Cell0/right/name"));
                // Clicking Ben's check leaves only Anna chosen before the request is sent.
                me.Do("click " + Send + "/table/Cell0/right/check", "click " + Send + "/send", "wait 1.5");
                Assert.Equal(0, me.Errors);
            }
            // Anna reads the request, answers it with a life, and sends lives to her friends
            using (GameRun anna = Player(Anna))
            {
                LogIn(anna);
                string box = anna.Do("click Canvas/mailButton", "wait 1", "show " + Mail);
                // Anna's first two rows are the invite row and her own login reward, so the
                // request from me lands in Cell2.
                Assert.Equal("Local Player ask you for one life.", Text(box, "Cell2/content"));
                box = anna.Do("click " + Mail + "/table/Cell2/button", "wait 1", "show " + Mail);
                Assert.DoesNotContain("ask you", box);
                box = anna.Do("click " + Mail + "/close", "click Canvas/mailButton", "wait 1", "show " + Mail);
                // The box is reopened to load it again from the server.
                Assert.DoesNotContain("ask you", box);  // deleted on the server too
                string list = anna.Do("click " + Mail + "/close", "click " + LifeButton, "click " + Life + "/sendButton", "show " + Send);
                Assert.Equal("Send Lives", Text(list, Send + "/title"));
                // Nothing is unchecked, so the life goes to every friend listed.
                anna.Do("click " + Send + "/send", "wait 1.5");
                Assert.Equal(0, anna.Errors);
            }
            // I get Anna's life and the login reward and accept both at once, each credited once
            using (GameRun me = Player(Me, folder))
            {
                LogIn(me);
                int hearts = me.Int("keyHearts");
                string box = me.Do("click Canvas/mailButton", "wait 1", "show " + Mail);
                Assert.Equal("Anna send one life to you.", Text(box, "Cell2/content"));
                // "all" accepts every row at once; the box is reopened to show that both mails are
                // gone, and the heart and coin asserts show each was credited just once.
                box = me.Do("click " + Mail + "/all", "wait 1", "click " + Mail + "/close", "click Canvas/mailButton", "wait 1", "show " + Mail);
                Assert.DoesNotContain("coins", box);
                Assert.DoesNotContain("Anna", box);
                Assert.Equal(hearts + 1, me.Int("keyHearts"));
                Assert.Equal(500, me.Int("keyCoins"));
                Assert.Equal(0, me.Errors);
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void BuyLivesOpensTheHeartsShop()
    {
        using GameRun game = Player(Me);
        SetHearts(game, 3);
        string shop = game.Do("click " + LifeButton, "click " + Life + "/buyButton", "show Canvas/BuyEnergyPanel(Clone)");
        Assert.Equal("3/25", Text(shop, "energyNum"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void AWrongKeyLogsOutWithTheMessage()
    {
        using Server server = new Server();
        using GameRun game = Player(Me);
        LogIn(game);
        Assert.NotNull(Key(game));
        // The new host has no record of the saved key, so the next request (opening the mail box)
        // is refused, the message panel appears and the key is cleared.
        server.Restart();
        string screen = game.Do("click Canvas/mailButton", "wait 1", "show");
        Assert.Equal("Login status is out of date, please log in again.", Text(screen, "CommonPanel(Clone)/Content"));
        Assert.Null(Key(game));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void TheFirstPromotionCodeGivesTheInvitedReward()
    {
        using Server server = new Server();
        // Set before Player so the run sees both codes from the start; the asserts expect one
        // reward mail even though both codes are stored under "promotions".
        Environment.SetEnvironmentVariable("FB_PROMO_CODES", "friend1,friend2");
        using GameRun game = Player(Me);
        string box = game.Do("click Canvas/mailButton", "wait 1", "show " + Mail);
        Assert.Single(Regex.Matches(box, "promotional code, give you a reward of 500 coins!"));
        Assert.Contains("\"promotions\":[\"friend1\",\"friend2\"]", game.Str("SaGameData"));
    }

    [Fact]
    public void FriendsAskedOrGivenTodayAreLeftOutUntilTheNextDay()
    {
        using Server server = new Server();
        string folder = Directory.CreateTempSubdirectory("social").FullName;
        try
        {
            using (GameRun game = Player(Me, folder, Friends))
            {
                LogIn(game);
                // three friends: checking all again leaves the second row's empty place out of those asked
                game.Do("click " + LifeButton, "click " + Life + "/askButton", "click " + Send + "/checkAll", "click " + Send + "/checkAll", "click " + Send + "/table/Cell0/right/check", "click " + Send + "/send", "wait 1.5");
                Assert.Equal(0, game.Errors);
                string again = game.Do("click " + Life + "/askButton", "show " + Send);
                // Only Ben was not asked, so he moves up to Cell0 left.
                Assert.Equal("Ben", Text(again, "Cell0/left/name"));
                // Asking Ben leaves nobody, so the dialog shows the message and its button is off.
                again = game.Do("click " + Send + "/send", "wait 1.5", "click " + Life + "/askButton", "show " + Send);
                Assert.Equal("It is good. Today, you have asked all your friends for lives.", Text(again, Send + "/description"));
                Assert.Contains("[button off]", again);
                // giving is counted apart from asking
                Assert.Equal("Anna", Text(game.Do("click " + Send + "/close", "click " + Life + "/sendButton", "show " + Send), "Cell0/left/name"));
            }
            // kept over a restart the same day, dropped the next day
            using (GameRun game = Player(Me, folder, Friends))
            {
                LogIn(game);
                Assert.Contains("asked all your friends", game.Do("click " + LifeButton, "click " + Life + "/askButton", "show " + Send));
            }
            // reqstamp holds seconds since 1970; moved back a day, the next run treats the earlier
            // asks as yesterday's, and Anna is listed again.
            EditSaved(folder, "SaGameData", d => d["reqstamp"] = (DateTime.Now.AddDays(-1) - new DateTime(1970, 1, 1)).TotalSeconds);
            using (GameRun game = Player(Me, folder, Friends))
            {
                LogIn(game);
                Assert.Equal("Anna", Text(game.Do("click " + LifeButton, "click " + Life + "/askButton", "show " + Send), "Cell0/left/name"));
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
