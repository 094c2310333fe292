// Stand-ins for the sign-in/leaderboard service and the ad service (neither is rebuilt): kept in
// memory for the run, they answer at once and print what they do.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static LocalSocialPlatform platform = new LocalSocialPlatform();

        public static ISocialPlatform Active => platform;
        public static ILocalUser localUser => platform;
        public static void ReportScore(long score, string board, Action<bool> callback) => platform.ReportScore(score, board, callback);
        public static ILeaderboard CreateLeaderboard() => new Leaderboard();

        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            /// <summary>
            /// Loads nothing and reports success at once, whatever the id; the service would fetch
            /// the board's scores.
            /// </summary>
            public void LoadScores(Action<bool> callback) => callback(true);
        }
    }

    /// <summary>Signs the player in at once and keeps the best score reported to each board.</summary>
    internal class LocalSocialPlatform : ISocialPlatform, ILocalUser
    {
        private readonly Dictionary<string, long> _best = new Dictionary<string, long>();

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("social: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!_best.TryGetValue(board, out long best) || score > best))
                _best[board] = score;
            Console.WriteLine("social: score " + score + " reported to " + board);
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("social: leaderboard shown");
            foreach (KeyValuePair<string, long> entry in _best)
                Console.WriteLine("social:   " + entry.Key + " " + entry.Value);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static bool initialized;

        /// <summary>
        /// The game id is ignored here, though the ad service uses it to find the game's ads.
        /// </summary>
        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("ads: initialized");
        }

        /// <summary>
        /// True as soon as Initialize has run, where the ad service is ready only once an ad has
        /// loaded.
        /// </summary>
        public static bool IsReady() => initialized;

        public static void Show(string placementId) => Console.WriteLine("ads: showing " + placementId);
    }
}
