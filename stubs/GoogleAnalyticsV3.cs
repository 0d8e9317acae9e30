// Stand-in for Google's analytics plugin, not the plugin itself: it writes each event with
// Debug.Log and sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3
{
	public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics event: " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);
	}
}
