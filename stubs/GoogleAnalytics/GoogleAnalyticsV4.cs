// Stand-in for the Google Analytics v4 plugin for Unity (GoogleAnalyticsV4): screens and events are
// printed.
using UnityEngine;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance { get; } = new GoogleAnalyticsV4();

    public void LogScreen(string title) { Debug.Log("GoogleAnalytics: screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalytics: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
