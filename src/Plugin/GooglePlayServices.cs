/*
 * Signs in and reports scores through Unity's Social API. Both sign-in paths store the result in
 * GameServiceController.islogin, which ReportScore checks before sending; LoginAndShowLeaderboard
 * opens the leaderboard only after a successful sign-in.
 */
using UnityEngine;

namespace Plugin
{
    /// <summary>
    /// The leaderboard through Unity's Social API. Sign-in sets GameServiceController.islogin;
    /// scores are reported only while signed in.
    /// </summary>
    public class GooglePlayServices : MonoBehaviour
    {
        public string leaderboardID;

        public void AuthenticateLogin()
        {
            Social.localUser.Authenticate(success =>
            {
                GameServiceController.islogin = success;
                Debug.Log(success ? "Signed in as " + Social.localUser.userName : "Sign-in failed");
            });
        }

        /// <summary>
        /// The leaderboard id comes from the parameter, which hides the leaderboardID field; while
        /// signed out the score is dropped without a report.
        /// </summary>
        public void ReportScore(long score, string leaderboardID)
        {
            if (!GameServiceController.islogin)
                return;
            Social.ReportScore(score, leaderboardID, success =>
                Debug.Log((success ? "Reported score " : "Could not report score ") + score));
        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }

        public void LoginAndShowLeaderboard()
        {
            Social.localUser.Authenticate(success =>
            {
                GameServiceController.islogin = success;
                if (success)
                    ShowLeaderboard();
            });
        }
    }
}
