/*
 * Tests drive the scene that the fixture's Build creates from DeviceOptions, which can set debug
 * mode and a saved prefs file. Host.Wait and Host.Step advance simulated time. s.Click taps
 * objects, and Eat eats a creature. The tests then assert on the creature pools in Gen, on Player
 * level and experience, and on labels, sprite names and logged sounds. The spawn interval is 2
 * seconds in release and 1 second in debug, so most wait lengths are chosen to land just before or
 * just after a spawn.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class GameplayTests : Fixture {
	[Fact]
	public void Start_ChoosesLanguageFetchesConfigInitsAdsWandersAndSpawns() {
		Build();
		var player = s.Find("Player").transform;
		Host.Wait(0.1f);
		var start = player.localPosition;
		bool moved = false;
		// The position is sampled every frame and OR-ed into moved, so one frame away from the
		// start is enough even if the player later returns.
		for (int i = 0; i < 60; i++) { Host.Step(); moved |= player.localPosition != start; }
		Assert.Equal("english", Localization.language);
		Assert.Equal(2, AppConfigController.GetInstance().currentAppConfig.versionCode);
		Assert.True(AdMediationController.GetInstance().canLoadAndShowFullScreenAd());
		Assert.True(moved);
		Assert.True(Active("Creature1"));
		Assert.Equal("bgm", s.Find<AudioSource>("BGM").clip.name);
	}

	[Theory]
	[InlineData(false, 2f)]
	[InlineData(true, 1f)]
	public void Pool_SpawnsAtTheIntervalInTheBox(bool debug, float sec) {
		Build(new DeviceOptions { debug = debug });
		// Waiting 0.1 seconds short of the interval shows that nothing has spawned yet, and the
		// next 0.1 seconds crosses it. In release that is 1.9 seconds with the pool empty, then
		// 2.0 seconds with Creature1 out.
		Host.Wait(sec - 0.1f);
		Assert.Empty(Gen.genedCreature);
		Host.Wait(0.1f);
		var c = Assert.Single(Gen.genedCreature);
		Assert.Equal("Creature1", c.name);
		Assert.True(c.activeInHierarchy);
		var p = c.transform.localPosition;
		// The spawn box is ±400 horizontally and ±250 vertically in local space.
		Assert.InRange(p.x, -400, 400);
		Assert.InRange(p.y, -250, 250);
		// One more interval adds the next creature, and genedCreature keeps spawn order.
		Host.Wait(sec);
		Assert.Equal(new[] { "Creature1", "Creature2" }, Gen.genedCreature.Select(g => g.name));
	}

	[Fact]
	public void Pool_EatenGoBackEmptyFieldAnnounced_NoDebugButtonsInRelease() {
		Build();
		int empty = 0;
		CreatureGenerator.OnEmptyGenedChar += () => empty++;
		// At 2.1 seconds in release only Creature1 is out, so eating it leaves the field empty and
		// the event fires once.
		Host.Wait(2.1f);
		Eat("Creature1");
		Assert.Equal(1, empty);
		Assert.False(Active("Creature1"));
		// The eaten creature goes back to the end of the pool list, behind the five that were
		// never spawned.
		Assert.Equal(new[] { "Creature2", "Creature3", "Creature4", "Creature5", "Creature6", "Creature1" }, Gen.creature.Select(g => g.name));
		// The debug buttons are absent when debug is off.
		Assert.Null(s.Find("Regen"));
		Assert.Null(s.Find("ResetLv"));
	}

	[Fact]
	public void Pool_DebugRegenReturnsAllWithoutEmptyFieldEvent() {
		Build(new DeviceOptions { debug = true });
		int empty = 0;
		CreatureGenerator.OnEmptyGenedChar += () => empty++;
		Host.Wait(2f);
		Assert.Null(s.Click("Regen"));
		Assert.Empty(Gen.genedCreature);
		Assert.False(Active("Creature1") || Active("Creature2"));
		// At 2 seconds in debug, Creature1 and Creature2 are out. Regen returns them to the pool
		// end in reverse spawn order, and emptying the field this way raises no event.
		Assert.Equal(new[] { "Creature3", "Creature4", "Creature5", "Creature6", "Creature2", "Creature1" }, Gen.creature.Select(g => g.name));
		Assert.Equal(0, empty);
		// Six more 1-second intervals respawn all six, which drains the pool.
		Host.Wait(6f);
		Assert.Empty(Gen.creature);
		Assert.Equal(6, Gen.genedCreature.Count);
	}

	[Fact]
	public void KnockOutThenEat_GivesExperienceAndPopup() {
		Build();
		Host.Wait(2f);	// the frame Creature1 spawns in: the tap lands after its Start, as in the engine
		Assert.Null(s.Click("Creature1"));
		// The player shows the attack animation 0.3 seconds after the tap, and the creature is
		// down by 1.2 seconds. A second tap on the downed creature starts eating.
		Host.Wait(0.3f);
		Assert.StartsWith("hero_1_att_", Sprite("Player"));
		Host.Wait(0.9f);
		Assert.StartsWith("critter_1_dead_", Sprite("Creature1"));
		Assert.Null(s.Click("Creature1"));
		Host.Wait(0.1f);
		Assert.StartsWith("hero_1_eat_", Sprite("Player"));
		// Experience is still 0/3 while eating and becomes 1/3 once the eat finishes. The slider
		// is compared to 0.333 at three decimals.
		Assert.Equal("0/3", Text("ExpLabel"));
		Host.Wait(0.7f);
		Assert.Equal("1/3", Text("ExpLabel"));
		Assert.Equal(1 / 3f, s.Find<UISlider>("ExpSlider").sliderValue, 3);
		Assert.True(s.Find<UISprite>("ExpEff1").enabled);
		Assert.False(Active("Creature1"));
		Assert.Contains(s.Find("Creature1"), Gen.creature);
	}

	[Fact]
	public void Fainted_RevivesAfter30s_TapsWhileEatingIgnored() {
		Build();
		// At 4.1 seconds in release both Creature1 (2 s) and Creature2 (4 s) are out.
		Host.Wait(4.1f);
		Assert.Null(s.Click("Creature1"));
		Host.Wait(0.3f);
		Assert.Null(s.Click("Creature2"));
		Host.Wait(0.3f);
		// These taps come while the player is eating, so only Creature1's single point is counted
		// and Creature2 stays fainted.
		Assert.Null(s.Click("Creature1"));
		Assert.Null(s.Click("Creature2"));
		Host.Wait(0.8f);
		Assert.Equal(1, Player.currentExp);
		Assert.True(Active("Creature2"));
		// Creature2 is still down 28 seconds later and is up again within the next 1.5 seconds.
		Host.Wait(28f);
		Assert.Contains("_dead_", Sprite("Creature2"));
		Host.Wait(1.5f);
		Assert.DoesNotContain("_dead_", Sprite("Creature2"));
	}

	[Fact]
	public void ExperienceAtRequirement_LevelsUp() {
		// Level 1 needs 3 experience, so 2 plus one eat reaches it, giving level 2 with a
		// requirement of 5.
		Build(new DeviceOptions { prefsFile = Prefs(exp: 2) });
		Host.Wait(4.1f);
		Assert.Equal("2/3", Text("ExpLabel"));
		Eat("Creature1");
		Assert.Equal(2, Player.currentLv);
		Assert.Equal("0/5", Text("ExpLabel"));
		Assert.True(Active("LevelUpRoot"));
		Assert.True(Logged("Audio SFX: levelUp"));
		Assert.StartsWith("hero_2_", Sprite("Player"));
		var other = s.Find<UISprite>("Creature2");
		// On level-up the remaining creature is tinted black and moved to the origin.
		Assert.Equal(Color.black, other.color);
		Assert.Equal(Vector3.zero, other.transform.localPosition);
		Host.Wait(1.5f);
		Assert.False(Active("LevelUpRoot"));
	}

	[Fact]
	public void LevelAtProfileCount_PlayerAndCreaturesTakeTheLastProfile() {
		Build(new DeviceOptions { prefsFile = Prefs(3, 7) });
		// Each creature's profile list is cut to four entries so that level 4 equals the profile
		// count. Prefs(3, 7) plus one eat reaches level 3's requirement of 8.
		foreach (var c in Host.objects.Select(g => g.GetComponent<CreaturesResponseController>()).Where(c => c != null))
			c.creatureProfile = c.creatureProfile.Take(4).ToArray();
		Host.Wait(2.1f);
		Eat("Creature1");
		Assert.Equal(4, Player.currentLv);
		Assert.StartsWith("hero_3_", Sprite("Player"));
		Host.Wait(1f);
		Assert.StartsWith("critter_3_", Sprite("Creature2"));
	}

	[Fact]
	public void DestroyedCreature_LeavesTheEvents() {
		Build();
		Host.Wait(2f);
		var c = s.Find<CreaturesResponseController>("Creature1");
		// Object.Destroy takes effect at the end of the frame, so one step is needed before the
		// static event lists are checked.
		Object.Destroy(c.gameObject);
		Host.Step();
		Assert.DoesNotContain(c, GameController.OnLevelUp.GetInvocationList().Select(d => d.Target));
		Assert.DoesNotContain(c, FeverModeSystemController.OnFeverModeEnd.GetInvocationList().Select(d => d.Target));
	}

	[Theory]
	[InlineData(1, 1, 1, "2/3")]
	[InlineData(4, 11, 4, "12/12")]
	public void Experience_BelowRequirementOrAtTopLevel_NoLevelUp(int lv, int exp, int newLv, string label) {
		Build(new DeviceOptions { prefsFile = Prefs(lv, exp) });
		Host.Wait(2.1f);
		Eat("Creature1");
		Assert.Equal(newLv, Player.currentLv);
		Assert.Equal(label, Text("ExpLabel"));
		Assert.False(Active("LevelUpRoot"));
		Assert.False(Logged("Audio SFX: levelUp"));
	}

	[Fact]
	public void ResetLv_BackToLevelOneAndSaved() {
		Build(new DeviceOptions { prefsFile = Prefs(3, 4), debug = true });
		Host.Wait(0.1f);
		// Level 3 needs 8 experience.
		Assert.Equal("4/8", Text("ExpLabel"));
		Assert.Null(s.Click("ResetLv"));
		Assert.Equal("0/3", Text("ExpLabel"));
		Assert.StartsWith("hero_1_", Sprite("Player"));
		// The reset is written to PlayerPrefs under PlayerData in XML form.
		Assert.Contains("<currentLv>1</currentLv>", PlayerPrefs.GetString("PlayerData"));
	}

	[Fact]
	public void Book_OpensOnCurrentLevelPagesAndCloses() {
		Build(new DeviceOptions { prefsFile = Prefs(2) });
		Host.Wait(0.1f);
		Assert.Null(s.Click("Menu"));
		Assert.True(Active("CreatureInfoRoot"));
		// The book opens on the page of the current level, 2 of 4. CurrentLvLabel is shown only on
		// that page.
		Assert.Equal("It has grown a pair of tiny legs.", Text("DescLabel"));
		Assert.Equal("(2/4)", Text("LvLabel"));
		Assert.Null(s.Click("PreviousPage"));
		Assert.Equal("A small round blob that rolls everywhere.", Text("DescLabel"));
		Assert.Equal("Hobby: rolling", Text("HobbyLabel"));
		Assert.False(s.Find<UILabel>("CurrentLvLabel").enabled);
		Assert.Null(s.Click("NextPage"));
		Assert.Equal("(2/4)", Text("LvLabel"));
		Assert.True(s.Find<UILabel>("CurrentLvLabel").enabled);
		Assert.Null(s.Click("ClosePage"));
		Assert.False(Active("CreatureInfoRoot"));
		// The two changePage sounds come from the previous and next taps, and the two openPage
		// sounds come from opening and closing.
		Assert.Equal(2, Count("Audio SFX: changePage"));
		Assert.Equal(2, Count("Audio SFX: openPage"));
	}

	[Fact]
	public void Book_PagesStayWithinOneToLevel() {
		Build(new DeviceOptions { prefsFile = Prefs(3) });
		Host.Wait(0.1f);
		Assert.Null(s.Click("Menu"));
		// Pages beyond the player's level are greyed out, so NextPage at level 3 stays on page 3
		// of 4.
		Assert.Equal(Grey, s.Find<UISprite>("NextPageIcon").color);
		Assert.Null(s.Click("NextPage"));
		Assert.Equal("(3/4)", Text("LvLabel"));
		Assert.Null(s.Click("PreviousPage"));
		Assert.Null(s.Click("PreviousPage"));
		Assert.Equal("(1/4)", Text("LvLabel"));
		Assert.Equal(Grey, s.Find<UISprite>("PreviousPageIcon").color);
		Assert.Equal(Color.white, s.Find<UISprite>("NextPageIcon").color);
		Assert.Null(s.Click("PreviousPage"));
		Assert.Equal("(1/4)", Text("LvLabel"));
		// Only the two page turns that actually moved count: the taps past either end play no
		// sound.
		Assert.Equal(2, Count("Audio SFX: changePage"));
	}

	[Fact]
	public void Pause_StopsAnimation_Resume_RestartsItAndReloadsIconBar() {
		Build();
		Host.Wait(2.5f);
		var anims = new[] { "Player", "Creature1" }.Select(n => s.Find<UISpriteAnimation>(n)).ToArray();
		Assert.False(Active("BotCPBtn1Loading"));
		Host.Pause(true);
		// Pausing disables sprite animations. On resume the first icon bar button shows loading,
		// and the animations come back between 0.4 and 0.6 seconds later.
		Assert.All(anims, a => Assert.False(a.enabled));
		Host.Pause(false);
		Assert.True(Active("BotCPBtn1Loading"));
		Host.Wait(0.4f);
		Assert.All(anims, a => Assert.False(a.enabled));
		Host.Wait(0.2f);
		Assert.All(anims, a => Assert.True(a.enabled));
	}
}
