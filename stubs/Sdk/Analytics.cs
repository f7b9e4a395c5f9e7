// Stand-in for the Google Analytics plugin for Unity (GoogleAnalyticsV4): nothing is sent; each hit is
// recorded in GoogleAnalyticsV4.Hits and written to the log. See README.md.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    static GoogleAnalyticsV4 s_Instance;

    // Stand-in only: every hit, oldest first, e.g. "event GamePlay/Play/0/1".
    public static readonly List<string> Hits = new List<string>();

    static GoogleAnalyticsV4() { Host.Resetting += Hits.Clear; }

    // The game logs from anywhere, also before a scene has one, so one is made (and kept) when needed.
    public static GoogleAnalyticsV4 instance
    {
        get
        {
            if (s_Instance == null)
                new GameObject("GoogleAnalyticsV4").AddComponent<GoogleAnalyticsV4>();
            return s_Instance;
        }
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
            Destroy(this);
        }
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Hit("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    public void LogScreen(string title)
    {
        Hit("screen " + title);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Hit("timing " + timingCategory + "/" + timingInterval + "/" + timingName + "/" + timingLabel);
    }

    static void Hit(string hit)
    {
        Hits.Add(hit);
        Debug.Log("Analytics: " + hit);
    }
}
