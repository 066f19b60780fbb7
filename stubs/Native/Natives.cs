// Stand-in for the phone's Java side as a whole: registers the Java class stand-ins with the engine
// (AndroidJavaClass reaches them by Java class name) and answers the game as UnitySendMessage does,
// with a message carrying one string to the object named "UnityMessenger".
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Native
{
    public static class Natives
    {
        // How long the Java side takes to answer (seconds of unscaled time).
        const float AnswerDelay = 1f;

        // Registers the Java classes and starts them afresh, as on a newly started phone.
        public static void Register()
        {
            DDJni.Reset();
            UnityIap.Reset();
            UnityFB.Reset();
            Engine.RegisterJava("com.cocos2d.fendetec.template.DDJni", typeof(DDJni));
            Engine.RegisterJava("com.cocos2d.fendetec.template.UnityIap", typeof(UnityIap));
            Engine.RegisterJava("com.cocos2d.fendetec.template.UnityFB", typeof(UnityFB));
            Engine.RegisterJava("com.cocos2d.fendetec.template.UnitySta", typeof(UnitySta));
        }

        // UnitySendMessage("UnityMessenger", method, arg), a moment later.
        internal static void SendLater(string method, string arg)
        {
            // Answers arrive after a fixed second here; Android's UnitySendMessage queues the
            // message for Unity's main thread with no set delay.
            Engine.Schedule(AnswerDelay, () =>
            {
                GameObject messenger = GameObject.Find("UnityMessenger");
                if (messenger == null)
                    Debug.LogError("UnitySendMessage: object UnityMessenger not found, " + method + " dropped");
                else
                    messenger.SendMessage(method, arg);
            });
        }

        // One recorded call, e.g. "showVideoOnly(token)".
        internal static void Record(List<string> calls, string name, object[] args)
        {
            string[] texts = Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture));
            calls.Add(name + "(" + string.Join(", ", texts) + ")");
        }

        // An environment setting, or its default when unset or empty.
        internal static string Setting(string name, string def)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? def : value;
        }
    }
}
