// Stand-in for the Flurry SDK (analytics and ad service; not rebuilt): every analytics call is
// written to the log as "Flurry: <call> <args>"; ad spaces are fetched and displayed in memory.
using System.Collections.Generic;
using UnityEngine;

public enum FlurryAdSize {
	Top, Bottom, Fullscreen
}

public static class FlurryAnalytics {
	static void log(string call, string args) { Debug.Log("Flurry: " + call + " " + args); }

	static string quote(string s) { return "\"" + s + "\""; }

	static string join(Dictionary<string, string> parameters) {
		List<string> pairs = new List<string>();
		if (parameters != null)
			foreach (KeyValuePair<string, string> kvp in parameters)
				pairs.Add(kvp.Key + "=" + kvp.Value);
		return "{" + string.Join(", ", pairs) + "}";
	}

	/// <summary>
	/// Every analytics call here only writes to the Unity log; the Flurry SDK sends them to its
	/// servers.
	/// </summary>
	public static void startSession(string apiKey) { log("startSession", apiKey); }
	public static void logEvent(string eventName, bool isTimed) { log("logEvent", quote(eventName) + " timed=" + isTimed); }
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		log("logEventWithParameters", quote(eventName) + " " + join(parameters) + " timed=" + isTimed);
	}
	public static void endTimedEvent(string eventName) { log("endTimedEvent", quote(eventName)); }
	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters) { log("endTimedEvent", quote(eventName) + " " + join(parameters)); }
	public static void setAge(int age) { log("setAge", age.ToString()); }
	public static void setGender(string gender) { log("setGender", gender); }
	public static void setSessionReportsOnCloseEnabled(bool enabled) { log("setSessionReportsOnCloseEnabled", enabled.ToString()); }
	public static void setSessionReportsOnPauseEnabled(bool enabled) { log("setSessionReportsOnPauseEnabled", enabled.ToString()); }
}

public static class FlurryAds {
	static readonly HashSet<string> fetchedSpaces = new HashSet<string>();

	public static void enableAds(bool enableTestAds) { Debug.Log("Flurry: enableAds testAds=" + enableTestAds); }

	/// <summary>True once the space has been fetched and not yet displayed.</summary>
	public static bool isAdAvailableForSpace(string space, FlurryAdSize adSize) { return fetchedSpaces.Contains(space); }

	public static void fetchAdForSpace(string space, FlurryAdSize adSize) {
		// Marks the space available at once, with no network; in the SDK a fetch completes later
		// and may fail.
		fetchedSpaces.Add(space);
		Debug.Log("Flurry: fetchAdForSpace " + space + " " + adSize);
	}

	public static void displayAdForSpace(string space, FlurryAdSize adSize) {
		if (fetchedSpaces.Remove(space))
			Debug.Log("Flurry: displayAdForSpace " + space + " " + adSize + " (an ad would show here)");
		else
			Debug.LogWarning("Flurry: displayAdForSpace " + space + " " + adSize + ": nothing fetched");
	}

	public static void fetchAndDisplayAdForSpace(string space, FlurryAdSize adSize) {
		fetchedSpaces.Remove(space);
		Debug.Log("Flurry: fetchAndDisplayAdForSpace " + space + " " + adSize + " (an ad would show here)");
	}
}
