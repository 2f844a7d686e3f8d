/*
 * Fetches remote app configuration and redeemable points from a Parse backend through
 * UniParseController, then reports the results through static events. The app-config path checks
 * connectivity and queries AppConfig rows by bundle ID. The callback picks a row for this app
 * version, or else a default row, matching the debug flag, and applies it only when its
 * versionCode is newer. The points path queries rows, writes a redeem date to each one, and raises
 * an event for each successful update. A UniParseController must already be awake, because its
 * static calls use its instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemoteServiceController : MonoBehaviour {

	#region Parse Implementation
	// static singleton property
	private static RemoteServiceController _Instance;
	
	/// <summary>
	/// Set to true as soon as GetRemotePoints sends its query, whether or not any points arrive.
	/// </summary>
	public static bool HasGotRemotePointsOnce;

	/// <summary>
	/// Callback shapes that UniParseController calls when a query or an update completes.
	/// </summary>
	public delegate void BoolParseInstanceArrayDelegate(bool succeed, ParseInstance[] pInstances);
	public delegate void BoolParseInstanceDelegate(bool succeed, ParseInstance pInstance);
	
	/// <summary>
	/// Raised after every completed app-config query with the final result, which the callback can
	/// turn to false even when the query itself succeeded.
	/// </summary>
	public static event System.Action<bool> OnRemoteAppConfigFetched;
	/// <summary>
	/// Raised instead of sending a query when the device has no network.
	/// </summary>
	public static event System.Action OnRemoteAppConfigFailedToStartFetching;

	// - [2.5.3]
	public static event System.Action<bool> OnRemoteCPConfigFetched;
	public static event System.Action OnRemoteCPConfigFailedToStartFetching;

	/// <summary>
	/// Raised once for each points row that is updated successfully, carrying that row's amount.
	/// </summary>
	public static event System.Action<int> OnRemotePointsFetched;

	public static RemoteServiceController GetInstance() { return _Instance; }
	
	void Awake() {
		// The count includes this object, so a second instance destroys its own GameObject and the
		// first one stays as the singleton.
		if(FindObjectsOfType(typeof(RemoteServiceController)).Length > 1) {
			Debug.LogWarning("More than 1 RemoteServiceController. Delete. Return.");
			DestroyImmediate(gameObject);
			return;
		}
		
		_Instance = this;	
		// Keeps the singleton alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	#region App Config
	public static void GetRemoteAppConfig() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.LogWarning("! RSC ! Cannot start remote App config fetching as there is no internet connectivity");
			if(OnRemoteAppConfigFailedToStartFetching != null) { OnRemoteAppConfigFailedToStartFetching(); }
			// OnRemoteAppConfigFetched is not raised on this path.
			return;
		}
		
		Debug.Log("- RSC - GetRemoteAppConfig");
		string className = "AppConfig";

		Dictionary<string, object> where = new Dictionary<string, object>();
		where.Add("appID", PlatformSettings.GetCurrentPlatformInfo().bundleID);

		// Returns at once; onAppConfigFetched runs in a later frame, when the query coroutine
		// finishes.
		UniParseController.FindParseObject(className, where, onAppConfigFetched);
	}

	static void onAppConfigFetched(bool succeed, ParseInstance[] pInstances) {
		if(succeed) {
			if(pInstances != null) {
				Debug.Log("- RSC - App Config Instance Got: " + pInstances.Length);
				
				// Baseline version code; a remote config replaces the current one only if its
				// versionCode is strictly greater.
				int existingAppConfigVersionCode = AppConfigController.GetInstance().currentAppConfig.versionCode;

				// for different app version : one for dev (default_dev, v_1.1.5_dev), one for prod (default, v_1.1.5)
				string currentAppVersion = PlatformSettings.GetCurrentPlatformInfo().version;
				// Rows whose debug flag differs are skipped, so dev and prod configs can share one
				// server class.
				bool isDebug = PlatformSettings.GetInstance().isDebug;
				
				bool newConfigExistForCurrentAppVersion = false;
				AppConfig defaultConfig = null;
				AppConfig currentConfig = null;

				foreach(ParseInstance pi in pInstances) {
					if(pi != null) {
						string forVersion = pi.Get<string>("forVersion");
						string configData = pi.Get<string>("appConfig");
						bool debug = pi.Get<bool>("debug");
						
						// check for debug - dev or prod server
						if(debug != isDebug) { continue; }

						// A row with an empty forVersion is the default; if several match, the
						// last one seen before the loop stops wins.
						if(forVersion == string.Empty) {
							defaultConfig = XMLSerializer.Deserialize<AppConfig>(configData);
						}

						if(forVersion == currentAppVersion) {
							newConfigExistForCurrentAppVersion = true;
							currentConfig = XMLSerializer.Deserialize<AppConfig>(configData);
							// Stops the scan, so the first row for this exact app version wins and
							// later rows, defaults included, are not read.
							break;
						}
					}
				}

				if(!newConfigExistForCurrentAppVersion) {
					if(defaultConfig == null) {
						Debug.LogWarning("! RSC ! Should not be happening. Plz check if there is default data set at server.");
						succeed = false;
					}
					else {
						// Strictly greater only: with a local code of 5, a remote 5 keeps the
						// local config and a remote 6 replaces it.
						if(defaultConfig.versionCode > existingAppConfigVersionCode) {
							Debug.Log("- RSC - Remote App Config Fetched. Use REMOTE DEFAULT data (" + defaultConfig.versionCode + ")");
							// update current app config with new data
							AppConfigController.GetInstance().updateAppConfig(defaultConfig);
						}
						else {
							Debug.Log("- RSC - Remote App Config Fetched. Use LOCAL DEFAULT data");
						}
					}
				}
				else {
					// way too imp: check if AppConfig is correctly set at server for this version (contain all data, especially s&a id)
					if(currentConfig == null) {
						Debug.LogWarning("! RSC ! Should not be happening. Plz check if App Config with version " + currentAppVersion + " is correectly set at server.");
						// Reached when the matching row's data deserialized to null.
						succeed = false;
					}
					else {
						if(currentConfig.versionCode > existingAppConfigVersionCode) {
							Debug.Log("- RSC - Remote App Config Fetched. Use REMOTE data for version: " + currentAppVersion + " (" + currentConfig.versionCode + ")");
							// update current app config with new data
							AppConfigController.GetInstance().updateAppConfig(currentConfig);
						}
						else {
							Debug.Log("- RSC - Remote App Config Fetched. Use LOCAL SAVED data");
						}
					}
				}
				
			}
			else {
				Debug.LogWarning("! RSC ! Server returned null data");
				// A null result array counts as a failure even though the request succeeded.
				succeed = false;
			}
		}	
		else {
			Debug.LogWarning("! RSC ! Server failed returning App Config");
		}
		
		// firing events
		if(OnRemoteAppConfigFetched != null) { OnRemoteAppConfigFetched(succeed); }
	}
	#endregion
	
	#region Remote Points
	public static void GetRemotePoints() {
		// Set before the query is sent, regardless of the outcome.
		HasGotRemotePointsOnce = true;
	
		string className = "RemotePoints";

		Dictionary<string, object> whereParams = new Dictionary<string, object>();
		// Filters on deviceID and redeemDate both equal to string.Empty; redeeming later fills
		// redeemDate, so that row stops matching this query.
		whereParams.Add("deviceID", string.Empty);
		whereParams.Add("redeemDate", string.Empty);

		UniParseController.FindParseObject(className, whereParams, onRemotePointsGot);
	}

	/// <summary>
	/// On failure, or with no result array, nothing is raised.
	/// </summary>
	static void onRemotePointsGot(bool succeed, ParseInstance[] pInstances) {
		// On failure or a null array, no event is raised.
		if(succeed && pInstances != null) {
			Debug.Log("- RSC - Remote Points Instance Got: " + pInstances.Length);
			RedeemRemotePoints(pInstances);
		}
	}

	static void RedeemRemotePoints(ParseInstance[] pInstances) {
		foreach(ParseInstance pi in pInstances) {
			if(pi != null) {
				Debug.Log("- RSC - Remote Point RedeemDate: " + pi.Get<string>("redeemDate"));
				// update RedeemDate after points got
				Dictionary<string, object> updateToData = new Dictionary<string, object>();
				updateToData.Add("redeemDate", System.DateTime.UtcNow.ToString());

				// Sends one update per row, and each completes on its own, so N rows give N
				// callbacks.
				UniParseController.UpdateParseObject(pi, updateToData, onRemotePointsRedeemed);
			}
		}
	}
	
	static void onRemotePointsRedeemed(bool succeed, ParseInstance pInstance) {
		// A failed update raises nothing, so its points are not reported.
		if(succeed) {
			string message = pInstance.Get<string>("msg");
			int pointsAmount = pInstance.Get<int>("amount");
			// The amount is read from the updated instance, which carries the row's stored fields.
			if(OnRemotePointsFetched != null) { OnRemotePointsFetched(pointsAmount); }
			Debug.Log("- RSC - Remote Points Redeemed: " + pointsAmount);
		}
	}
	#endregion

	#endregion
}
