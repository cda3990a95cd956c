// Plain stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is reached. Ads are ready
// once initialized with a game id; Show writes what it shows to the console and reports the video
// as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string gameId) => Advertisement.gameId = gameId;

        public static bool IsReady() => !string.IsNullOrEmpty(gameId);

        public static bool IsReady(string placementId) => IsReady();

        public static void Show() => Console.WriteLine("Unity Ads: showing a video");

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Unity Ads: showing " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
