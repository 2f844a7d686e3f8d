/*
 * Static pass-through wrappers over the Flurry analytics and ads plugin. They cover session start,
 * event logging with optional parameters and timing, user age and gender, session report settings,
 * and ad-space fetch and display. Each method forwards its arguments unchanged, except the
 * convenience overloads, which fill in defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurryController : MonoBehaviour
{
	public FlurryController ()
	{
	}

	public static void startSession(string apiKey)
	{
		FlurryAnalytics.startSession (apiKey);
	}

	/// <summary>
	/// Logs an untimed event; use the two-argument overload with true to start a timed one.
	/// </summary>
	public static void logEvent(string eventName)
	{
		FlurryAnalytics.logEvent (eventName, false);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		FlurryAnalytics.logEvent (eventName, isTimed);
	}

	/// <summary>
	/// Convenience overload that wraps a single key and value into a one-entry dictionary, logged
	/// untimed.
	/// </summary>
	public static void logEventWithParameters(string eventName, string key, string theValue)
	{
		logEventWithParameters(eventName, key, theValue, false);
	}

	/// <summary>
	/// Builds a fresh dictionary per call, so the key-value pair is the event's only parameter.
	/// </summary>
	public static void logEventWithParameters(string eventName, string key, string theValue, bool isTimed)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param [key] = theValue;

		FlurryAnalytics.logEventWithParameters (eventName, param, isTimed);
	}

	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		FlurryAnalytics.logEventWithParameters (eventName, parameters, isTimed);
	}

	/// <summary>
	/// Closes a timed event started with the same name and isTimed true.
	/// </summary>
	public static void endTimedEvent(string eventName)
	{
		FlurryAnalytics.endTimedEvent (eventName);
	}

	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAnalytics.endTimedEvent (eventName, parameters);
	}

	public static void setAge(int age)
	{
		FlurryAnalytics.setAge (age);
	}

	public static void setGender(string gender)
	{
		FlurryAnalytics.setGender (gender);
	}

	public static void setSessionReportsOnCloseEnabled(bool sendSessionReportsOnClose)
	{
		FlurryAnalytics.setSessionReportsOnCloseEnabled (sendSessionReportsOnClose);
	}

	public static void setSessionReportsOnPauseEnabled(bool setSessionReportsOnPauseEnabled)
	{
		FlurryAnalytics.setSessionReportsOnPauseEnabled (setSessionReportsOnPauseEnabled);
	}

	public static void enableAds(bool enableTestAds)
	{
		FlurryAds.enableAds (enableTestAds);
	}

	public static bool isAdAvailableForSpace(string space, FlurryAdSize adSize)
	{
		return FlurryAds.isAdAvailableForSpace (space, adSize);
	}

	/// <summary>
	/// Fetches and shows in one call; fetchAdForSpace and displayAdForSpace split the same work
	/// into two steps.
	/// </summary>
	public static void fetchAndDisplayAdForSpace(string space, FlurryAdSize adSize)
	{
		FlurryAds.fetchAndDisplayAdForSpace (space, adSize);
	}

	public static void fetchAdForSpace(string space, FlurryAdSize adSize)
	{
		FlurryAds.fetchAdForSpace (space, adSize);
	}

	public static void displayAdForSpace(string space, FlurryAdSize adSize)
	{
		FlurryAds.displayAdForSpace (space, adSize);
	}

}
