// Stands in for Flurry Analytics: events go to the log.
using UnityEngine;

public class FlurryAnalytics {
	public static readonly FlurryAnalytics Instance = new FlurryAnalytics();

	public bool replicateDataToUnityAnalytics;

	public void StartSession(string androidApiKey, string iosApiKey, bool sendErrorsToFlurry) {
		Debug.Log("Flurry session started");
	}

	public void LogEvent(string eventName) {
		Debug.Log("Flurry event: " + eventName);
	}
}
