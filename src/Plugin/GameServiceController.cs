/*
 * Keeps one controller object alive across scene loads and forwards sign-in, score reporting and
 * leaderboard display to the googlePlayService field. Sign-in starts on its own after the first
 * frame ends; the other calls pass straight through.
 */
using UnityEngine;
using System.Collections;

namespace Plugin
{
    public class GameServiceController : MonoBehaviour
    {
        private static GameServiceController _instance = null;
        public GameCenter gameCenter;
        public GooglePlayServices googlePlayService;
        public static bool islogin;

        /// <summary>
        /// Returns the instance that Awake recorded, or on first access finds one in the scene and
        /// marks it to survive scene loads.
        /// </summary>
        public static GameServiceController instance
        {
            get
            {

                if (_instance == null)
                {
                    _instance = FindObjectOfType<GameServiceController>();
                    DontDestroyOnLoad(_instance.gameObject);
                }

                return _instance;
            }
        }

        void Awake()
        {

            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this);
            }
            else if (this != _instance)
            {
                // A second copy, such as one in a reloaded scene, destroys its whole GameObject so
                // only the first stays.
                Destroy(this.gameObject);
            }
        }

        IEnumerator Start ()
        {

            // Waits until the end of the first frame before signing in, after that frame's other
            // Start calls.
            yield return new WaitForEndOfFrame ();
            Login ();
        }



        public void Login ()
        {

            googlePlayService.AuthenticateLogin ();
        }

        public void ReportScore (long score)
        {

            // The score goes to the board named by the service's own leaderboardID.
            googlePlayService.ReportScore (score, googlePlayService.leaderboardID);
        }

        public void ShowLeaderboard ()
        {

            googlePlayService.ShowLeaderboard ();
        }

        public void LoginAndShowLeaderboard ()
        {

            googlePlayService.LoginAndShowLeaderboard ();
        }
    }
}
