// Stand-in for Unity's Social API: there is no game service, so a local player always signs in,
// reported scores are kept in memory per leaderboard, and the leaderboard UI logs them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[social] local player signed in");
                callback(true);
            }
        }

        private static readonly LocalUser user = new LocalUser();
        private static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Keeps the score when the player is signed in; the callback tells whether it was kept.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                if (!scores.ContainsKey(board))
                {
                    scores[board] = new List<long>();
                }
                scores[board].Add(score);
            }
            callback(user.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            if (scores.Count == 0)
            {
                Debug.Log("[social] leaderboard: no scores");
            }
            foreach (KeyValuePair<string, List<long>> board in scores)
            {
                var sorted = new List<long>(board.Value);
                sorted.Sort((a, b) => b.CompareTo(a));
                Debug.Log("[social] leaderboard " + board.Key + ": " + string.Join(", ", sorted));
            }
        }
    }
}
