// Stand-in for Unity Ads (UnityEngine.Advertisements) and the Google Mobile Ads plugin (GoogleMobileAds):
// nothing is fetched or shown. A Unity ad is always ready and ends Finished unless a test sets the next
// result; AdMob banners only keep whether they are loaded and shown, interstitials whether they are loaded.
// See README.md.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Stand-in only: how the next ad ends (used once); null means Finished.
        public static ShowResult? NextResult;

        static Advertisement() { Host.Resetting += () => NextResult = null; }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = NextResult ?? ShowResult.Finished;
            NextResult = null;
            Debug.Log("Advertisement " + placementId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(result);
        }
    }
}

namespace GoogleMobileAds.Common
{
    // A namespace exists in a compiled library only through its types, so the game's using needs one.
    internal static class Placeholder
    {
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        bool m_Loaded, m_Visible = true, m_Destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        // Stand-in only: whether the player would see the banner (a loaded banner shows until hidden).
        public bool IsShown { get { return m_Loaded && m_Visible && !m_Destroyed; } }

        public void LoadAd(AdRequest request) { m_Loaded = !m_Destroyed; }
        public void Show() { m_Visible = true; }
        public void Hide() { m_Visible = false; }
        public void Destroy() { m_Destroyed = true; }
    }

    public class InterstitialAd
    {
        bool m_Loaded, m_Destroyed;

        public InterstitialAd(string adUnitId) { }

        public bool IsLoaded() { return m_Loaded; }
        public void LoadAd(AdRequest request) { m_Loaded = !m_Destroyed; }
        public void Destroy() { m_Destroyed = true; m_Loaded = false; }

        public void Show()
        {
            m_Loaded = false;   // shown once; the player closes it
        }
    }
}
