// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as the Google Play
// Games leaderboard uses it: sign-in succeeds as a local user, reported scores are kept in memory and
// showing the leaderboard prints it. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        string userID { get; }
        long value { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser s_LocalUser = new LocalUser();
        static readonly List<IScore> s_Reports = new List<IScore>();

        // Host.Reset is a fresh start: signed out, no scores.
        static Social()
        {
            Host.Resetting += () =>
            {
                s_LocalUser.authenticated = false;
                s_Reports.Clear();
            };
        }

        public static ILocalUser localUser { get { return s_LocalUser; } }

        // Stand-in only: every accepted report, oldest first.
        public static IList<IScore> reportedScores { get { return s_Reports.AsReadOnly(); } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool accepted = s_LocalUser.authenticated && !string.IsNullOrEmpty(board);
            if (accepted)
                s_Reports.Add(new Score { leaderboardID = board, userID = s_LocalUser.userName, value = score });
            if (callback != null)
                callback(accepted);
        }

        // Prints each board with every player's best score, highest first.
        public static void ShowLeaderboardUI()
        {
            if (!s_LocalUser.authenticated)
            {
                Debug.Log("Leaderboard: not signed in");
                return;
            }
            if (s_Reports.Count == 0)
                Debug.Log("Leaderboard: no scores yet");
            foreach (IGrouping<string, IScore> board in s_Reports.GroupBy(s => s.leaderboardID))
                foreach (IScore best in board.GroupBy(s => s.userID).Select(u => u.OrderByDescending(s => s.value).First())
                    .OrderByDescending(s => s.value))
                    Debug.Log("Leaderboard " + board.Key + ": " + best.userID + " " + best.value);
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return "local-user"; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                if (callback != null)
                    callback(true);
            }
        }

        class Score : IScore
        {
            public string leaderboardID { get; set; }
            public string userID { get; set; }
            public long value { get; set; }
        }
    }
}
