// Stands in for the Google Analytics V4 component: screens and events are printed.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string bundleIdentifier;

	public void StartSession() => Debug.Log("[Analytics] session start");

	public void StopSession() => Debug.Log("[Analytics] session stop");

	public void LogScreen(string title) => Debug.Log("[Analytics] screen " + title);

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log($"[Analytics] event {eventCategory}/{eventAction}/{eventLabel} {value}");
	}
}
