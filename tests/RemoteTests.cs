/*
 * Tests remote config and remote points, served either from a data folder built with Data and Row
 * or by default. They check which config version is applied, whether it is saved under AppConfig
 * in PlayerPrefs, and what the fetch events report. Points tests also toggle
 * Application.internetReachability to make fetches and updates fail.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class RemoteTests : Fixture {
	static int Version => AppConfigController.GetInstance().currentAppConfig.versionCode;

	[Fact]
	public void RemoteConfig_NewerDefaultRowAppliedAndSavedForNextLaunch() {
		// The same prefs file is reused by the second Build, which runs offline. The version 2
		// fetched in the first run must therefore come from the saved config.
		var prefs = Prefs();
		Build(new DeviceOptions { prefsFile = prefs });
		Assert.Equal(1, Version);
		Host.Wait(0.2f);
		Assert.Equal(2, Version);
		Build(new DeviceOptions { prefsFile = prefs, offline = true });
		Assert.Equal(2, Version);
		Host.Wait(1.5f);
		// Even offline, the saved config builds the cross-promotion category button.
		Assert.Null(s.Click("CPToggle"));
		Assert.Equal("cp_top", Sprite("CategoryBtn(Clone)"));
	}

	// Rows "forVersion:versionCode[:d (debug) | :o (another app)]"; null: no data folder, the server fails.
	[Theory]
	[InlineData("1.0.0:3 1.0.0:4 :5", false, 3, true, true)]
	[InlineData(":3 9.9.9:5", false, 3, true, true)]
	[InlineData(":3 :5:d", false, 3, true, true)]
	[InlineData(":5:d :3", true, 5, true, true)]
	[InlineData(":1", false, 1, false, true)]
	[InlineData("9.9.9:5", false, 1, false, false)]
	[InlineData(":9:o :2", false, 2, true, true)]
	[InlineData(null, false, 1, false, false)]
	public void RemoteConfig_RowChosen(string rows, bool debug, int version, bool saved, bool succeeded) {
		// Each token splits on ':' into forVersion, versionCode and an optional flag: "d" marks a
		// debug row, and "o" gives the row another app id. With null rows the folder points to a
		// nonexistent "none" directory.
		var folder = rows == null ? Path.Combine(dir, "none") : Data(rows.Split(' ').Select(r => r.Split(':'))
			.Select(p => Row(p[0], int.Parse(p[1]), p.Length > 2 && p[2] == "d", p.Length > 2 && p[2] == "o" ? "com.other.app" : App)).ToArray());
		Build(new DeviceOptions { parseDataFolder = folder, debug = debug });
		bool? result = null;
		RemoteServiceController.OnRemoteAppConfigFetched += ok => result = ok;
		Host.Wait(1.5f);
		// The traced cases give these outcomes. "1.0.0:3 1.0.0:4 :5" yields 3. A debug row is
		// taken only in debug mode. A row naming another app is skipped. Version 1 is not saved,
		// since it is not newer. When no row matches or the folder is missing, the fetch reports
		// false and stays on version 1.
		Assert.Equal(succeeded, result);
		Assert.Equal(version, Version);
		Assert.Equal(saved, PlayerPrefs.HasKey("AppConfig"));
		// Whatever the outcome, full-screen ads stay allowed and cross-promotion starts in
		// SmallCP.
		Assert.True(AdMediationController.GetInstance().canLoadAndShowFullScreenAd());
		Assert.Equal(CrossPromotionViewState.SmallCP, Cp.currentState);
	}

	[Fact]
	public void RemoteConfig_FetchedAgain_PanelAndNetworksBuiltAnew() {
		Build(new DeviceOptions { prefsFile = Prefs(slots: 2, tutorial: 1) });
		Host.Wait(0.6f);
		// A second fetch after launch rebuilds the panel and networks. The assertions show the
		// fever slot reaching 3 and cross-promotion reaching page 3.
		RemoteServiceController.GetRemoteAppConfig();
		Host.Wait(1.5f);
		Assert.Null(s.Click("GetFeverMode"));
		Host.Wait(0.2f);
		Assert.Equal(3, Player.savedFeverModeSlot);
		Assert.Null(s.Click("CPToggle"));
		Assert.Equal(3, Cp.currentCategoryOwnedPage);
	}

	[Fact]
	public void RemotePoints_UnredeemedRowsRedeemedAtLaunchOnce() {
		Build();
		var got = new List<int>();
		RemoteServiceController.OnRemotePointsFetched += got.Add;
		Host.Wait(0.2f);
		// Default data yields 5 and 10 at launch. A repeat fetch adds nothing because those rows
		// are then redeemed.
		Assert.Equal(new[] { 5, 10 }, got);
		RemoteServiceController.GetRemotePoints();
		Host.Wait(0.2f);
		Assert.Equal(2, got.Count);
	}

	[Fact]
	public void RemotePoints_OnlyFromUnredeemedRows_NoneWhenFetchOrStampFails() {
		// Of the three rows, only the first has neither a device nor a redeem date, so only its
		// amount of 1 is paid.
		Build(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2) }, new object[] {
			new { deviceID = "", redeemDate = "", amount = 1 },
			new { deviceID = "", redeemDate = "2024-01-01 10:00:00", amount = 2 },
			new { deviceID = "device-1", redeemDate = "", amount = 4 } }) });
		var got = new List<int>();
		RemoteServiceController.OnRemotePointsFetched += got.Add;
		RemoteServiceController.GetRemotePoints();
		// With no network, the fetch delivers no points.
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Wait(0.2f);
		Assert.Empty(got);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		RemoteServiceController.GetRemotePoints();
		Host.Wait(0.2f);
		Assert.Equal(new[] { 1 }, got);

		ParseInstance[] found = null;
		// The row with amount 4 is found directly, showing it exists and was excluded for its
		// device id. With no network, updating it reports false.
		UniParseController.FindParseObject("RemotePoints", new Dictionary<string, object> { ["amount"] = 4 }, (ok, rows) => found = rows);
		Host.Step();
		Assert.Equal("device-1", Assert.Single(found).Get<string>("deviceID"));
		bool? stamped = null;
		Application.internetReachability = NetworkReachability.NotReachable;
		UniParseController.UpdateParseObject(found[0], new Dictionary<string, object> { ["redeemDate"] = "now" }, (ok, row) => stamped = ok);
		Host.Step();
		Assert.False(stamped);
	}
}
