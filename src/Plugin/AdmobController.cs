/*
 * Wraps the AdMob banner and interstitial behind a single instance that is created on first use
 * and survives scene loads. Each show call first checks the saved purchase flag and shows nothing
 * once it is set; showBanner also hides a banner that is already up in that case. One banner view
 * is created on first show and reused after that. Each interstitial is made, loaded, shown if it
 * is loaded, and destroyed within one call.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace Plugin
{
    /// <summary>
    /// Shows the AdMob banner and interstitial. Used from many scripts at any time, so the instance
    /// is made (and kept) on first use. After an in-app purchase no ad is shown.
    /// </summary>
    public class AdmobController : MonoBehaviour
    {
        const string BANNER_UNIT_ID = "banner";
        const string INTERSTITIAL_UNIT_ID = "interstitial";

        static AdmobController s_Instance;
        BannerView m_Banner;

        public static AdmobController instance
        {
            get
            {
                // Adding the component runs Awake at once, which sets s_Instance, so the getter
                // returns the new controller.
                if (s_Instance == null)
                    new GameObject("AdmobController").AddComponent<AdmobController>();
                return s_Instance;
            }
        }

        public bool IsBannerShown
        {
            get { return m_Banner != null && m_Banner.IsShown; }
        }

        void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (this != s_Instance)
            {
                // Only the duplicate component is removed, not its GameObject.
                Destroy(this);
            }
        }

        /// <summary>
        /// With no GameDataManager yet, ads count as not removed.
        /// </summary>
        bool IsAdsRemoved()
        {
            return GameDataManager.s_Instance != null && GameDataManager.s_Instance.GetIsBoughIAP();
        }

        public void showBanner()
        {
            if (IsAdsRemoved())
            {
                hideBanner();
                return;
            }
            if (IsBannerShown)
                return;
            // The banner is built and loaded once; later calls only show the existing view again.
            if (m_Banner == null)
            {
                m_Banner = new BannerView(BANNER_UNIT_ID, AdSize.SmartBanner, AdPosition.Bottom);
                m_Banner.LoadAd(new AdRequest.Builder().Build());
            }
            m_Banner.Show();
            Debug.Log("Banner shown");
        }

        public void hideBanner()
        {
            // Returns when no banner exists or it is already hidden, so this may be called before
            // any banner was made.
            if (!IsBannerShown)
                return;
            m_Banner.Hide();
            Debug.Log("Banner hidden");
        }

        public void showInterstitial()
        {
            if (IsAdsRemoved())
                return;
            // A new interstitial is loaded right before the check, so it is shown only if IsLoaded
            // reports it ready straight after LoadAd; it is destroyed either way.
            InterstitialAd interstitial = new InterstitialAd(INTERSTITIAL_UNIT_ID);
            interstitial.LoadAd(new AdRequest.Builder().Build());
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                Debug.Log("Interstitial shown");
            }
            interstitial.Destroy();
        }
    }
}
