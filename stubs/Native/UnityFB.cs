// Stand-in for the Java class com.cocos2d.fendetec.template.UnityFB (Facebook sign-in and dialogs).
// Login succeeds as the local player named by env FB_USER ("id:name"), with the friends of env FB_FRIENDS
// ("id:name,id:name...") and the promotion codes of env FB_PROMO_CODES ("code,code..."). Requests, invites
// and shares succeed. Results come back after a moment as messages to UnityMessenger, in the JSON shapes
// the Facebook SDK gives.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Native
{
    public static class UnityFB
    {
        public static readonly List<string> Calls = new List<string>();
        static string accessToken;

        static string[] User
        {
            get { return Split(Natives.Setting("FB_USER", "1001:Local Player")); }
        }

        internal static void Reset()
        {
            Calls.Clear();
            accessToken = null;
        }

        static void Record(string name, params object[] args)
        {
            Natives.Record(Calls, name, args);
        }

        // "id:name" -> { id, name }
        static string[] Split(string pair)
        {
            string[] parts = pair.Trim().Split(':', 2);
            return new[] { parts[0], parts.Length > 1 ? parts[1] : parts[0] };
        }

        static string[] List(string setting, string def)
        {
            return Natives.Setting(setting, def).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        // {id, name, picture:{data:{url}}}; no picture address (the game would fetch it from the web)
        static JsonObject Profile(string[] user)
        {
            JsonObject data = new JsonObject { ["url"] = "" };
            return new JsonObject { ["id"] = user[0], ["name"] = user[1], ["picture"] = new JsonObject { ["data"] = data } };
        }

        // Answers a dialog or request; without a login it fails with {"err"}.
        static void Answer(string message, JsonNode result)
        {
            if (accessToken == null)
                result = new JsonObject { ["err"] = "not logged in" };
            Natives.SendLater(message, result.ToJsonString());
        }

        public static bool isLogin() { return accessToken != null; }

        // {userID, tokenString}
        public static string getToken()
        {
            if (accessToken == null)
                return "{}";
            return new JsonObject { ["userID"] = User[0], ["tokenString"] = accessToken }.ToJsonString();
        }

        public static string getPromotionCodes()
        {
            return JsonSerializer.Serialize(List("FB_PROMO_CODES", ""));
        }

        public static void login(string permissions)
        {
            Record("login", permissions);
            accessToken = Guid.NewGuid().ToString("N");
            Natives.SendLater("OnPlatformLogin", getToken());
        }

        public static void logout()
        {
            Record("logout");
            accessToken = null;
        }

        // Only "me" is known: {"path":"me","result":{id,name,picture}}.
        public static void graphRequest(string path, string param)
        {
            Record("graphRequest", path, param);
            JsonObject result = new JsonObject { ["path"] = path };
            if (path == "me")
                result["result"] = Profile(User);
            else
                result["err"] = "unknown path";
            Answer("OnPlatformGraphRequest", result);
        }

        // [{id,name,picture}...], all friends when limit is 0.
        public static void fetchFriends(int limit, string param)
        {
            Record("fetchFriends", limit, param);
            JsonArray friends = new JsonArray();
            foreach (string pair in List("FB_FRIENDS", "1002:Anna,1003:Ben,1004:Chloe"))
            {
                if (limit == 0 || friends.Count < limit)
                    friends.Add(Profile(Split(pair)));
            }
            Answer("OnPlatformFriends", friends);
        }

        // recipients: a JSON array of Facebook ids; answers {"to":[ids]}.
        public static void sendRequest(string title, string message, string recipients, int filter)
        {
            Record("sendRequest", title, message, recipients, filter);
            JsonNode to = string.IsNullOrEmpty(recipients) ? new JsonArray() : JsonNode.Parse(recipients);
            Answer("OnPlatformGameRequest", new JsonObject { ["to"] = to });
        }

        public static void invite(string appLink, string imageURL, string promotionCode, string promotionText)
        {
            Record("invite", appLink, imageURL, promotionCode, promotionText);
            Answer("OnPlatformAppInvite", new JsonObject { ["didComplete"] = 1 });
        }

        public static void share(string quote, string link)
        {
            Record("share", quote, link);
            Answer("OnPlatformShare", new JsonObject());
        }
    }
}
