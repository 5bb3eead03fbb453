// Plain stand-ins for the outside packages that the game's scripts call: Unity Ads
// (UnityEngine.Advertisements), the Social API with Google Play Games sign-in (UnityEngine.Social,
// GooglePlayGames) and the rain effect (DigitalRuby.RainMaker). No ad network, store or Google
// service is reached: ads are "ready" once initialized and report every show as finished without
// playing a video, sign-in always succeeds, and reports are kept and printed on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad shown: " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        // No Google account here: sign-in succeeds at once.
        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>What has been reported: "Achievement id" or "Score id", with its value.</summary>
        internal static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

        public static LocalUser localUser { get; } = new LocalUser();

        internal static void Report(string kind, string id, double value, bool add, Action<bool> callback)
        {
            string key = kind + " " + id;
            reported[key] = add && reported.TryGetValue(key, out double old) ? old + value : value;
            Console.WriteLine($"{kind} {id}: {value.ToString(CultureInfo.InvariantCulture)}");
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Report("Achievement", achievementID, progress, false, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) =>
            Report("Score", board, score, false, callback);

        public static void ShowAchievementsUI() => Show("Achievement");
        public static void ShowLeaderboardUI() => Show("Score");

        static void Show(string kind)
        {
            Console.WriteLine(kind + "s reported:");
            foreach (KeyValuePair<string, double> entry in reported)
                if (entry.Key.StartsWith(kind + " "))
                    Console.WriteLine($"  {entry.Key.Substring(kind.Length + 1)}: {entry.Value.ToString(CultureInfo.InvariantCulture)}");
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        // The Social calls already report here; there is nothing else to switch on.
        public static PlayGamesPlatform Activate() => Instance;

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) =>
            UnityEngine.Social.Report("Achievement", achievementID, steps, true, callback);
    }
}

namespace DigitalRuby.RainMaker
{
    /// <summary>The rain effect: only its intensity, which nothing draws here.</summary>
    public class RainScript2D : UnityEngine.MonoBehaviour
    {
        public float RainIntensity;
    }
}
