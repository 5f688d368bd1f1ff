// Stand-in for the app's Java side: the activity behind com.unity3d.player.UnityPlayer.currentActivity
// (ads and the rating popup) and the leaderboard class that OpenFeintFacade names. Every call is
// recorded with its arguments; a method it does not know is an error. Ads are a purchase that this
// stand-in answers unpaid; only a test's own call to MarkAdsBought marks them bought.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidApp
{
    public class JavaCall
    {
        public string className, method;
        public object[] args;
    }

    public static class JavaSide
    {
        public const string Activity = "com.unity3d.player.UnityPlayerActivity";
        public const string Leaderboard = "com.Industry.OpenFeint.OFActivity";
        static readonly string[] activityMethods = { "isAdsEnabled", "InitAds", "DisableAds", "DisplayRatingPopup" };
        static readonly string[] leaderboardMethods = { "Init", "SubmitScore", "OpenDashboard", "UnlockAchievement", "UpdateAchievement" };

        public static readonly List<JavaCall> Calls = new List<JavaCall>();
        public static bool AdsBought { get; private set; }

        static JavaSide() { World.OnReset += () => { Calls.Clear(); AdsBought = false; }; }

        // For tests only: the player has paid for the ads to go.
        public static void MarkAdsBought() { AdsBought = true; }

        // The app calling back into the game, as UnitySendMessage does.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go != null) go.SendMessage(methodName, message);
        }

        internal static object GetStatic(string className, string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return new AndroidJavaClass(Activity);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + field);
        }

        internal static object Invoke(string className, string method, object[] args)
        {
            string[] known = className == Activity ? activityMethods : className == Leaderboard ? leaderboardMethods : null;
            if (known == null || Array.IndexOf(known, method) < 0)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + method);
            Calls.Add(new JavaCall { className = className, method = method, args = args });
            Debug.Log("Java: " + className + "." + method + "(" + string.Join(", ", args) + ")");
            if (method == "isAdsEnabled") return !AdsBought;
            if (method == "DisableAds" && AdsBought) UnitySendMessage("GameLogic", "UpdateAdState", "false");
            return null;
        }
    }
}
