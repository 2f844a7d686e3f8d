/*
 * Test fever mode and the ad mediation that refills its slots. Saved PlayerPrefs set the starting
 * slots and tutorial flag, and the Row weights choose between Chartboost and Heyzap. Tap builds
 * the scene, waits 0.6 s and taps GetFeverMode. Results are read from the log, the fever button's
 * colour and fill, the player's saved slots and the generated creatures.
 */
using Example;
using UnityEngine;
using Xunit;

public class FeverAndAdsTests : Fixture {
	UISprite Front => s.Find<UISprite>("FeverFront");
	float Fill => s.Find<UISprite>("FeverBar").fillAmount;

	void Tap(DeviceOptions o) {
		Build(o);
		Host.Wait(0.6f);
		Assert.Null(s.Click("GetFeverMode"));
	}

	[Fact]
	public void Fever_StartsWithEnoughSlotsAndEndsAfterItsTime() {
		// Three slots start fever and use them up. The field grows from three creatures to five
		// within a second, and fever ends ten seconds later, back on the normal music.
		Tap(new DeviceOptions { prefsFile = Prefs(slots: 3, tutorial: 1) });
		Host.Wait(0.2f);
		Assert.True(Active("FeverModeEff"));
		Assert.Equal("feverBgm", s.Find<AudioSource>("BGM").clip.name);
		Assert.Equal(3, Gen.genedCreature.Count);
		Assert.True(GobleCreatureController.GetInstance().player.isFeverMode);
		Assert.Equal(0, Player.savedFeverModeSlot);
		Host.Wait(1f);
		Assert.Equal(5, Gen.genedCreature.Count);
		Host.Wait(9f);
		Assert.False(Active("FeverModeEff"));
		Assert.Equal("bgm", s.Find<AudioSource>("BGM").clip.name);
		Assert.False(GobleCreatureController.GetInstance().player.isFeverMode);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 1)]
	public void Fever_TapIgnoredUntilTutorialDone_DebugBuildShowsItAgain(bool debug, int tutorial) {
		Tap(new DeviceOptions { debug = debug, prefsFile = Prefs(slots: 3, tutorial: tutorial) });
		Assert.True(Logged("Tutorial not finished"));
		Assert.False(Active("FeverModeEff"));
		Assert.Equal(Grey, Front.color);
	}

	[Fact]
	public void Fever_FirstEmptyFieldShowsTutorialAndGrantsFullBarOnce() {
		Build();
		// Eating the first creature shows the tutorial, grants three slots and marks the tutorial
		// seen. After the second creature the field is empty, but no more slots are given.
		Host.Wait(2.1f);
		Eat("Creature1");
		Assert.True(Active("FeverTutorial"));
		Assert.Equal(3, Player.savedFeverModeSlot);
		Assert.Equal(1, PlayerPrefs.GetInt("ShowVideoTutorial"));
		Assert.Equal(Color.white, Front.color);
		Host.Wait(1f);
		Assert.Equal(1f, Fill);
		Eat("Creature2");
		Assert.Empty(Gen.genedCreature);
		Assert.Equal(3, Player.savedFeverModeSlot);
		Assert.Null(s.Click("GetFeverMode"));
		Assert.False(Active("FeverTutorial"));
		Assert.True(Active("FeverModeEff"));
	}

	[Fact]
	public void Fever_OfflineTapShowsNotice() {
		// Offline, the tap only shows an alert: the button stays white, no ad loads and no slot is
		// added.
		Tap(new DeviceOptions { offline = true, prefsFile = Prefs(tutorial: 1) });
		Assert.True(Logged("Etcetera: alert \"No Video\" \"Please connect to the internet, then try again.\" [OK]"));
		Assert.Equal(Color.white, Front.color);
		Host.Wait(1f);
		Assert.Equal(0, Player.savedFeverModeSlot);
		Assert.False(Logged("- AMC - Load"));
	}

	[Fact]
	public void Mediation_TapBelowThresholdShowsRewardedVideoThatAddsSlot_ThenFeverAtThreshold() {
		// Two slots are one short. The tap loads a rewarded video that adds the third slot, after
		// which the bar is full and the next tap starts fever.
		Tap(new DeviceOptions { prefsFile = Prefs(slots: 2, tutorial: 1) });
		Assert.Equal(Grey, Front.color);
		Host.Wait(0.1f);
		Assert.True(Logged("- AMC - Load IncentivizedAd on"));
		Assert.Equal(3, Player.savedFeverModeSlot);
		Assert.False(Active("FeverModeEff"));
		Assert.False(AdMediationController.GetInstance().isFullScreenAdShowing());
		Host.Wait(1.2f);
		Assert.Equal(Color.white, Front.color);
		Assert.Equal(1f, Fill);
		Assert.False(Logged("Load Interstitial"));
		Assert.Null(s.Click("GetFeverMode"));
		Assert.True(Active("FeverModeEff"));
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 0)]
	public void Mediation_SwitchesNetworkWhenChosenOneFails(bool heyzapNoFill, int slots) {
		Tap(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, cb: 1, hz: 0) }), chartboostNoFill = true, heyzapNoFill = heyzapNoFill, prefsFile = Prefs(tutorial: 1) });
		Host.Wait(1f);
		Assert.True(Logged("- AMC - Switch ad network from Chartboost"));
		Assert.True(Logged("- AMC - Load IncentivizedAd on Heyzap"));
		Assert.Equal(slots, Player.savedFeverModeSlot);
		Assert.Equal(Color.white, Front.color);
		Assert.True(AdMediationController.GetInstance().canLoadAndShowFullScreenAd());
	}

	[Theory]
	[InlineData("Interstitial", 1, 0)]
	[InlineData("Video", 0, 1)]
	public void Mediation_AutoShowsAtItsInterval(string ad, int cb, int hz) {
		// With an interval of 3 s, nothing shows by 2.9 s, one ad shows by 3.3 s and a second by
		// 6.3 s.
		Build(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, cb: cb, hz: hz, auto: 3, autoAd: ad) }) });
		int shown = 0;
		if (ad == "Video") AdMediationController.OnVideoShowed += () => shown++;
		else AdMediationController.OnInterstitialShowed += () => shown++;
		Host.Wait(2.9f);
		Assert.Equal(0, shown);
		Host.Wait(0.4f);
		Assert.Equal(1, shown);
		Assert.False(AdMediationController.GetInstance().isFullScreenAdShowing());
		Host.Wait(3f);
		Assert.Equal(2, shown);
	}

	[Fact]
	public void Mediation_VideoOnChartboostDoesNotBlockLaterAds() {
		// An unfilled Chartboost video times out and must leave mediation free, so the later fever
		// tap still earns a slot.
		Build(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, cb: 1, hz: 0, auto: 1, autoAd: "Video") }), prefsFile = Prefs(tutorial: 1) });
		Host.Wait(1.3f);
		Assert.True(Logged("- AMC - Load Video on Chartboost"));
		Host.Wait(10.2f);
		Assert.True(Logged("- AMC - Video not loaded on Chartboost in time"));
		Assert.Null(s.Click("GetFeverMode"));
		Host.Wait(0.3f);
		Assert.Equal(1, Player.savedFeverModeSlot);
	}

	[Fact]
	public void Chartboost_RewardedVideoByWeightAndMoreGames() {
		Tap(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, cb: 1, hz: 0) }), prefsFile = Prefs(tutorial: 1) });
		Host.Wait(0.2f);
		Assert.True(Logged("- AMC - Load IncentivizedAd on Chartboost"));
		Assert.True(Logged("- CBC - didCompleteRewardedVideo: Default"));
		Assert.Equal(1, Player.savedFeverModeSlot);
		Assert.Null(s.Click("MoreGame"));
		Assert.True(Logged("Chartboost: the More Games page would show here (Default)"));
		Assert.True(Logged("- CBC - didDisplayMoreApps: Default"));
	}

	[Fact]
	public void Heyzap_RewardedVideoByWeightAndTestSuite() {
		Tap(new DeviceOptions { parseDataFolder = Data(new[] { Row("", 2, cb: 0, hz: 1) }), prefsFile = Prefs(tutorial: 1) });
		Host.Wait(0.2f);
		Assert.True(Logged("- AMC - Load IncentivizedAd on Heyzap"));
		Assert.False(Logged("on Chartboost"));
		Assert.Equal(1, Player.savedFeverModeSlot);
		HeyzapController.GetInstance().showMediationTestSuite();
		Assert.True(Logged("Heyzap: the mediation test suite would show here"));
	}
}
