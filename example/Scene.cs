// The engine's part: the device settings and the game scene (objects, components, inspector values) as Unity would load it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ChartboostSDK;
using UnityEngine;

namespace Example {

/// <summary>What the device would set; every field has a command-line option (see Parse).</summary>
public class DeviceOptions {
	public string prefsFile;	// null: PlayerPrefs in memory only
	/// <summary>
	/// Computed when the options object is made and null when no Game.csproj is found above the
	/// program; --parse-data overrides it.
	/// </summary>
	public string parseDataFolder = DefaultParseData();
	public SystemLanguage language = SystemLanguage.English;
	public bool debug;
	public string debugLanguage;	// set: CheckingDeviceLanguage.isDebug with this language
	public List<string> installed = new List<string>();
	public bool chartboostNoFill, heyzapNoFill;
	/// <summary>
	/// Null leaves UnityEngine.Random unseeded; a value makes Build seed it, so random draws repeat
	/// from run to run.
	/// </summary>
	public int? seed;
	public bool offline;

	public const string Usage = "options: --prefs FILE --parse-data DIR --language NAME --debug --debug-language X --installed a,b --no-fill chartboost,heyzap --seed N --offline";

	/// <summary>Throws ArgumentException on an unknown option or a bad value.</summary>
	public static DeviceOptions Parse(string[] args) {
		// Options are applied left to right: a repeated --installed replaces the earlier list,
		// while repeated --no-fill only adds networks.
		var o = new DeviceOptions();
		for (int i = 0; i < args.Length; i++) {
			string a = args[i];
			// next advances the loop's own i, so the value it returns is not read again as an
			// option; it throws when the option is the last argument.
			Func<string> next = () => ++i < args.Length ? args[i] : throw new ArgumentException(a + " needs a value");
			switch (a) {
				case "--prefs": o.prefsFile = next(); break;
				case "--parse-data": o.parseDataFolder = next(); break;
				// Matches the language name ignoring case; an unknown name throws
				// ArgumentException, which Main catches.
				case "--language": o.language = Enum.Parse<SystemLanguage>(next(), true); break;
				case "--debug": o.debug = true; break;
				case "--debug-language": o.debugLanguage = next(); break;
				case "--installed": o.installed = List(next()); break;
				case "--no-fill":
					foreach (string n in List(next())) {
						if (n == "chartboost") o.chartboostNoFill = true;
						else if (n == "heyzap") o.heyzapNoFill = true;
						else throw new ArgumentException("--no-fill: unknown network " + n);
					}
					break;
				// Parsed with the invariant culture; a non-number throws FormatException and one
				// out of int range throws OverflowException.
				case "--seed": o.seed = int.Parse(next(), CultureInfo.InvariantCulture); break;
				case "--offline": o.offline = true; break;
				default: throw new ArgumentException("unknown option " + a);
			}
		}
		return o;
	}

	/// <summary>
	/// Entries are trimmed and empty ones dropped, so " a, ,b " gives ["a", "b"].
	/// </summary>
	static List<string> List(string s) { return s.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList(); }

	/// <summary>stubs/parse-data of the folder holding Game.csproj, found above the program.</summary>
	public static string DefaultParseData() {
		// Walks up from the program's base directory to the file system root; the first folder
		// holding Game.csproj wins.
		for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return Path.Combine(d.FullName, "stubs", "parse-data");
		return null;
	}
}

/// <summary>Builds the scene, finds its objects by name, and taps and shows them as the player would.</summary>
public sealed class Scene {
	public readonly DeviceOptions options;
	public const string HeroTitle = "hero", EnemyName = "critter";
	static readonly string[] anims = { "idle", "walk", "att", "eat", "dead" };
	static readonly Color grey = new Color(0.5f, 0.5f, 0.5f, 1f);
	static readonly Vector3 minV = new Vector3(-400, -250, 0), maxV = new Vector3(400, 250, 0);

	/// <summary>
	/// Private: Build is the only way to get a Scene, and it does so after the objects exist.
	/// </summary>
	Scene(DeviceOptions o) { options = o; }

	/// <summary>Unloads any earlier scene, applies the device options (null: defaults), then builds and activates the scene; Start runs at the first Host frame.</summary>
	public static Scene Build(DeviceOptions o = null) {
		o = o ?? new DeviceOptions();
		// Only root objects are destroyed, and their children go with them; the (object) cast
		// makes this a plain reference test for null, not Unity's overloaded ==.
		foreach (var g in Host.objects) if ((object)g.transform.parent == null) UnityEngine.Object.DestroyImmediate(g);
		Host.Reset();
		// Seeded before any object is built, so every random draw from here on follows the seed.
		if (o.seed.HasValue) UnityEngine.Random.InitState(o.seed.Value);
		PlayerPrefs.filePath = o.prefsFile;
		ParseServer.dataFolder = o.parseDataFolder;
		ParseServer.Reset();
		Application.systemLanguage = o.language;
		// Starting reachability comes from --offline; Program's offline and online commands change
		// it later.
		Application.internetReachability = o.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		Debug.isDebugBuild = o.debug;
		EtceteraBinding.installedUrlSchemes = new List<string>(o.installed);
		Chartboost.noFill = o.chartboostNoFill;
		HeyzapAds.noFill = o.heyzapNoFill;

		var roots = new List<GameObject>();
		// Each top-level object is made inactive and recorded, so it stays inactive while its
		// components are wired; the loop at the end activates all of them in creation order.
		Func<string, GameObject> root = name => { var g = Obj(name, null, false); roots.Add(g); return g; };

		// Settings
		var ps = root("PlatformSettings").AddComponent<PlatformSettings>();
		// The same --debug flag also sets Debug.isDebugBuild above.
		ps.isDebug = o.debug;
		ps.platformInfo = new PlatformInfo { bundleID = "com.example.creaturefield", version = "1.0.0", ChartBoostID = "cb-app-id", ChartBoostSignature = "cb-app-signature", heyzapID = "hz-publisher-id" };
		// The single profile uses the same bundleID as platformInfo, so the two stay in step.
		root("SwitchProjectController").AddComponent<SwitchProjectController>().projectProfiles = new List<ProjectProfile> {
			new ProjectProfile { bundleID = ps.platformInfo.bundleID, projectTitle = HeroTitle, enemyName = EnemyName, canEnemyMove = true, defaultLanguage = "english", creatureSpriteSourceFacing = CreatureSpriteSourceFacing.Left } };
		root("GameData").AddComponent<GameData>();
		root("AppConfigController").AddComponent<AppConfigController>();
		var audio = root("AudioSet");
		var set = audio.AddComponent<AudioSet>();
		// Six profiles, each holding a clip with the profile's own name.
		set.audioProfiles = new[] { "addExp", "levelUp", "changePage", "openPage", "bgm", "feverBgm" }.Select(n => new AudioProfile { name = n, clip = new AudioClip(n) }).ToArray();
		set.as_sfx = Obj("SFX", audio).AddComponent<AudioSource>();
		set.as_bgm = Obj("BGM", audio).AddComponent<AudioSource>();
		var lang = root("CheckingDeviceLanguage").AddComponent<CheckingDeviceLanguage>();
		// Debug language is on only when --debug-language was given; otherwise it is off and the
		// language is empty.
		lang.isDebug = o.debugLanguage != null;
		lang.debugLanguage = o.debugLanguage ?? "";

		// Services
		root("UniParseController").AddComponent<UniParseController>();
		root("RemoteServiceController").AddComponent<RemoteServiceController>();
		root("AdMediationController").AddComponent<AdMediationController>();
		root("CPController").AddComponent<CPController>();
		root("NativeCallController").AddComponent<NativeCallController>();
		// Cross-promotion panel, before GameController: the Host runs Start in creation order, and its Start (state Disable)
		// must not undo the panel shown when GameController.Start finds the device offline.
		var cpv = root("CrossPromotion").AddComponent<CrossPromotionViewController>();
		cpv.t_loadingIcon = new Texture2D(64, 64) { name = "loading" };
		// The panel root starts inactive, so the whole cross-promotion panel is hidden until code
		// shows it.
		var cpRoot = cpv.go_cpRoot = Obj("CPRoot", cpv.gameObject, false);
		// Three anchors on the y axis: hidden at -900, start at -600, end at 0; the page starts at
		// the hidden anchor.
		cpv.tran_hide = Pos(cpRoot, "CPHidePos", -900);
		cpv.tran_start = Pos(cpRoot, "CPStartPos", -600);
		cpv.tran_end = Pos(cpRoot, "CPEndPos", 0);
		var page = Obj("CPPage", cpRoot);
		page.transform.localPosition = cpv.tran_hide.localPosition;
		// The page tween moves from the hidden anchor to the start anchor and calls
		// finishTransform when it ends.
		var tt = cpv.tt_page = Tween<TweenTransform>(page, 1f, cpv.finishTransform);
		tt.from = cpv.tran_hide;
		tt.to = cpv.tran_start;
		// One bar object fills both fields.
		var bar = cpv.go_botCPBtnList = cpv.go_BotBtnContainer = Obj("BotCPBar", page);
		cpv.uiGrid_botCPBar = bar.AddComponent<UIGrid>();
		// Makes BotCPBtn1 to BotCPBtn3; the icon page below gets IconBtn1 to IconBtn6.
		for (int i = 1; i <= 3; i++) cpv.list_bot_crossPromotionBtn.Add(CPButton(cpv, bar, "BotCPBtn" + i));
		cpv.go_fullPageCPCategory = Obj("CategoryBar", page, false);
		var grid = Obj("CategoryGrid", cpv.go_fullPageCPCategory);
		cpv.uiGrid_category = grid.AddComponent<UIGrid>();
		cpv.uiTable_category = grid.AddComponent<UITable>();
		cpv.go_fullPromotionPage = Obj("FullScreenPage", page, false);
		cpv.btn_fullScreenPromotion = CPButton(cpv, cpv.go_fullPromotionPage, "FullScreenBanner");
		var icons = cpv.go_iconPromotionPage = cpv.go_fullPageBtnContainer = Obj("IconPage", page, false);
		for (int i = 1; i <= 6; i++) cpv.list_fullPage_crossPromotionBtn.Add(CPButton(cpv, icons, "IconBtn" + i));
		cpv.btn_smallPromotionPoster = CPButton(cpv, icons, "HorizontalBanner");
		cpv.go_openCPIcon = Obj("OpenCPIcon", page);
		ViewBtn(cpv, page, "CPToggle", CrossPromotionViewBtnType.ToggleCP);
		cpv.btn_previousPage = ViewBtn(cpv, page, "CPPrevious", CrossPromotionViewBtnType.PreviousPage);
		cpv.btn_nextPage = ViewBtn(cpv, page, "CPNext", CrossPromotionViewBtnType.NextPage);
		// A prefab asset is not in the scene: its template waits, itself active, under a holder that stays inactive.
		var cat = Tappable(Obj("CategoryBtn", Obj("Prefabs", null, false)));
		// The category template is wired to the panel like the other buttons, so copies made from
		// it would be wired too.
		var cb = cat.AddComponent<CrossPromotionCategoryBtn>();
		cb.crossPromotionViewController = cpv;
		cb.uis_categoryIcon = Sprite(cat, null);
		cpv.go_categoryBtn = cat;

		var gc = root("GameController").AddComponent<GameController>();
		// Five thresholds, one for each level 0 to 4, as many as there are atlases per creature,
		// creature profiles and info pages.
		gc.lvRequeirement = new[] { 0, 3, 5, 8, 12 };
		gc.normalModeGenSec = 2;
		gc.feverModeGenSec = 0.5f;
		gc.feverModeSec = 10;
		gc.slotToFeverMode = 3;

		// Creatures: the player, then the pool under Field, left inactive for the generator
		var atlases = Obj("Atlases", null, false);
		// The player is a root object and uses the atlases named after HeroTitle.
		var player = Creature(root("Player"), CreatureType.Player, Atlases(atlases, HeroTitle));
		var eff = Obj("PlayerLevelUpEff", player.gameObject);
		eff.AddComponent<UISprite>();
		player.ts_charLevelup = Tween<TweenScale>(eff, 0.5f, player.onFinishCharLevelUpEff);
		player.tc_charLevelup = Tween<TweenColor>(eff, 0.5f);
		var field = root("Field");
		var critters = Atlases(atlases, EnemyName);
		var pool = new List<GameObject>();
		// Six pooled creatures, each inactive under Field, with a collider and a CreatureBtn
		// pointing back at its own controller, so a tap reaches that controller once the generator
		// makes it active.
		for (int i = 1; i <= 6; i++) {
			var c = Creature(Obj("Creature" + i, field, false), CreatureType.AI, critters);
			c.gameObject.AddComponent<Collider>();
			c.gameObject.AddComponent<CreatureBtn>().creaturesResponseController = c;
			pool.Add(c.gameObject);
		}
		var gen = root("CreatureGenerator").AddComponent<CreatureGenerator>();
		// The generator gets the pool list itself; its list of generated creatures starts empty.
		gen.creature = pool;
		gen.genedCreature = new List<GameObject>();
		gen.minV = minV;
		gen.maxV = maxV;
		root("GobleCreatureController").AddComponent<GobleCreatureController>().player = player;

		// Experience and level-up
		var exp = root("ExpView");
		var ev = exp.AddComponent<ExpViewController>();
		ev.uiLabel_Exp = Obj("ExpLabel", exp).AddComponent<UILabel>();
		ev.uiSlider_Exp = Obj("ExpSlider", exp).AddComponent<UISlider>();
		var effView = root("ExpEffView");
		var eev = effView.AddComponent<ExpEffViewController>();
		eev.t_slot = effView.transform;
		eev.ee_expSlot = new List<ExpEff>();
		eev.v_offsetStart = new Vector3(0, 50, 0);
		eev.v_offsetEnd = new Vector3(0, 150, 0);
		// Three slots, each with its sprite hidden and three tweens: position, which calls
		// finishTweening at its end, alpha fading to 0, and scale starting from half size.
		for (int i = 1; i <= 3; i++) {
			var g = Obj("ExpEff" + i, effView);
			var ee = g.AddComponent<ExpEff>();
			ee.controller = eev;
			ee.uis_root = Sprite(g, "exp_plus1");
			ee.uis_root.enabled = false;
			ee.tp_eff = Tween<TweenPosition>(g, 1f, ee.finishTweening);
			ee.ta_eff = Tween<TweenAlpha>(g, 1f);
			ee.ta_eff.to = 0;
			ee.ts_eff = Tween<TweenScale>(g, 1f);
			ee.ts_eff.from = new Vector3(0.5f, 0.5f, 1);
			eev.ee_expSlot.Add(ee);
		}
		var luv = root("LevelUpView").AddComponent<LevelUpViewController>();
		// The level-up root starts inactive, with a scale tween growing it from zero over 1.5 that
		// calls finishEff at its end.
		luv.go_root = Obj("LevelUpRoot", luv.gameObject, false);
		Sprite(luv.go_root, "levelup");
		var lts = Tween<TweenScale>(luv.go_root, 1.5f, luv.finishEff);
		lts.from = Vector3.zero;
		luv.tween_root = lts;

		// Fever mode
		root("FeverModeSystem").AddComponent<FeverModeSystemController>();
		var fv = root("FeverModeView");
		var fmv = fv.AddComponent<FeverModeViewController>();
		fmv.uis_feverMode = Sprite(Obj("FeverBar", fv), "fever_bar");
		// The fever bar starts empty.
		fmv.uis_feverMode.fillAmount = 0;
		fmv.uis_feverModeFrontLayer = Sprite(Obj("FeverFront", fv), "fever_front");
		// Ping-pong tweens run back and forth; this one swells the button to 1.2 times its size.
		fmv.ts_feverModeBtn = Tween<TweenScale>(Obj("FeverBtnScale", fv), 0.5f, null, UITweener.Style.PingPong);
		fmv.ts_feverModeBtn.to = new Vector3(1.2f, 1.2f, 1);
		fmv.tp_dummy = Tween<TweenPosition>(Obj("FeverDummy", fv), 0.5f, fmv.finishTweening);
		fmv.c_enable = Color.white;
		fmv.c_disable = grey;
		fmv.go_tutorial = Obj("FeverTutorial", fv, false);
		// Shakes 5 units left and right every 0.1.
		fmv.tp_feverBtnShakeEff = Tween<TweenPosition>(Obj("FeverShake", fv), 0.1f, null, UITweener.Style.PingPong);
		fmv.tp_feverBtnShakeEff.from = new Vector3(-5, 0, 0);
		fmv.tp_feverBtnShakeEff.to = new Vector3(5, 0, 0);
		fmv.feverModeEff = Obj("FeverModeEff", fv, false);
		// Two particle systems, FeverParticle1 and FeverParticle2, both with emission set to 0.
		fmv.ps_feverBtnEff = new[] { 1, 2 }.Select(i => Obj("FeverParticle" + i, fv).AddComponent<ParticleSystem>()).ToArray();
		foreach (var p in fmv.ps_feverBtnEff) p.emissionRate = 0;

		// Creature-info book and options
		var civ = root("CreatureInfoView").AddComponent<CreatureInfoViewController>();
		var book = civ.go_root = Obj("CreatureInfoRoot", civ.gameObject, false);
		Sprite(book, "info_bg");
		civ.ts_root = Tween<TweenScale>(book, 0.25f);
		civ.tc_root = Tween<TweenColor>(book, 0.25f);
		civ.uis_CreatureIcon = Sprite(Obj("CreatureIcon", book), null);
		civ.uiLabel_desc = Label(book, "DescLabel", "");
		civ.uiLabel_height = Label(book, "HeightLabel", "");
		civ.uiLabel_hobby = Label(book, "HobbyLabel", "");
		civ.uiLabel_currentLv = Label(book, "CurrentLvLabel", "Current");
		civ.uiLabel_Lv = Label(book, "LvLabel", "");
		civ.creatureType = HeroTitle;
		// Five pages; page 0 has empty text, and pages 1 to 4 hold keys such as "Creature_1_Desc",
		// "Creature_1_Hobby" and "Creature_1_Height".
		civ.creatureInfo = new CreatureInfo[5];
		for (int i = 0; i < 5; i++)
			civ.creatureInfo[i] = i == 0 ? new CreatureInfo() : new CreatureInfo { desc = "Creature_" + i + "_Desc", hobby = "Creature_" + i + "_Hobby", height = "Creature_" + i + "_Height" };
		civ.nextPageBtm = InfoBtn(civ, "NextPage", CreatureInfoBtnType.Next);
		civ.previousPageBtn = InfoBtn(civ, "PreviousPage", CreatureInfoBtnType.Previous);
		InfoBtn(civ, "ClosePage", CreatureInfoBtnType.Close);
		// The options page sits under the book root, which starts inactive, and is itself inactive
		// as well.
		root("Options").AddComponent<OptionsController>().go_root = Obj("OptionsPage", book, false);

		// Game screen buttons
		var gv = root("GameView");
		var gvc = gv.AddComponent<GameViewController>();
		foreach (var t in new[] { GameBtnType.Menu, GameBtnType.MoreGame, GameBtnType.GetFeverMode }) {
			var b = Tappable(Obj(t.ToString(), gv)).AddComponent<GameBtn>();
			b.gameViewController = gvc;
			b.gameBtnType = t;
		}
		// Debug buttons exist only with --debug, and each acts on the generator.
		if (o.debug) foreach (var t in new[] { DebugBtn.debugType.Regen, DebugBtn.debugType.ResetLv }) {
			var b = Tappable(Obj(t.ToString(), gv)).AddComponent<DebugBtn>();
			b.dt = t;
			b.cg = gen;
		}

		// Activation order follows creation order, which the comment on the cross-promotion panel
		// relies on.
		foreach (var g in roots) g.SetActive(true);
		return new Scene(o);
	}

	static GameObject Obj(string name, GameObject parent, bool active = true) {
		var g = new GameObject(name);
		// Active state is set before parenting, so a child created active still shows as inactive
		// while its parent is inactive.
		g.SetActive(active);
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static T Tween<T>(GameObject g, float duration, Action onFinished = null, UITweener.Style style = UITweener.Style.Once) where T : UITweener {
		var t = g.AddComponent<T>();
		t.duration = duration;
		t.style = style;
		t.onFinished = onFinished;
		// Created disabled, so no tween plays until game code enables it; style defaults to Once.
		t.enabled = false;
		return t;
	}

	static UISprite Sprite(GameObject g, string spriteName) {
		var s = g.AddComponent<UISprite>();
		s.spriteName = spriteName;
		return s;
	}

	static UILabel Label(GameObject parent, string name, string text) {
		var l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	/// <summary>
	/// Adds the collider that Click requires; an object without one is refused.
	/// </summary>
	static GameObject Tappable(GameObject g) { g.AddComponent<Collider>(); return g; }

	static Transform Pos(GameObject parent, string name, float y) {
		var t = Obj(name, parent).transform;
		t.localPosition = new Vector3(0, y, 0);
		return t;
	}

	// Atlas index = level; sprites "<name>_<lv>_<anim>_<n>".
	static UIAtlas[] Atlases(GameObject holder, string name) {
		// Five atlases, levels 0 to 4, each with 5 animations times 4 frames, 20 sprite names; for
		// example "hero_2_walk_3".
		var a = new UIAtlas[5];
		for (int lv = 0; lv < 5; lv++) {
			a[lv] = Obj(name + "Atlas" + lv, holder).AddComponent<UIAtlas>();
			foreach (var anim in anims)
				for (int n = 0; n < 4; n++) a[lv].spriteNames.Add(name + "_" + lv + "_" + anim + "_" + n);
		}
		return a;
	}

	static CreaturesResponseController Creature(GameObject g, CreatureType type, UIAtlas[] atlas) {
		var s = g.AddComponent<UISprite>();
		var a = g.AddComponent<UISpriteAnimation>();
		var c = g.AddComponent<CreaturesResponseController>();
		c.currentCreatureType = type;
		c.uis_root = s;
		c.uisa_root = a;
		c.tp_root = Tween<TweenPosition>(g, 1f, c.finishTransition);
		// Five profiles with enemyLv 0 to 4, one for each atlas index.
		c.creatureProfile = Enumerable.Range(0, 5).Select(i => new CreatureProfile { enemyLv = i }).ToArray();
		c.atlas = atlas;
		// An empty special atlas array, not null.
		c.specialAtlas = new UIAtlas[0];
		c.minV = minV;
		c.maxV = maxV;
		return c;
	}

	static CreatureInfoBtn InfoBtn(CreatureInfoViewController view, string name, CreatureInfoBtnType type) {
		var g = Tappable(Obj(name, view.go_root));
		var b = g.AddComponent<CreatureInfoBtn>();
		b.creatureInfoViewController = view;
		b.creatureBtnType = type;
		b.uis_Btn = Sprite(g, "btn_bg");
		// The icon sprite name comes from the lower-cased button type, for example "btn_next" for
		// Next.
		b.uis_Icon = Sprite(Obj(name + "Icon", g), "btn_" + type.ToString().ToLowerInvariant());
		return b;
	}

	static CrossPromotionGenericBtn CPButton(CrossPromotionViewController view, GameObject parent, string name) {
		var g = Tappable(Obj(name, parent));
		var b = g.AddComponent<CrossPromotionGenericBtn>();
		b.crossPromotionViewController = view;
		// Each button gets its own material, shared with its icon texture, and the panel's loading
		// texture.
		b.material = new Material { name = name + "Material" };
		b.t_loadingIcon = view.t_loadingIcon;
		b.uit_icon = Obj(name + "Icon", g).AddComponent<UITexture>();
		b.uit_icon.material = b.material;
		b.uis_installedIcon = Sprite(Obj(name + "Installed", g), "cp_installed");
		// The installed badge starts hidden.
		b.uis_installedIcon.enabled = false;
		b.rotate = Obj(name + "Loading", g).AddComponent<AutoRotate>();
		return b;
	}

	static CrossPromotionViewBtn ViewBtn(CrossPromotionViewController view, GameObject parent, string name, CrossPromotionViewBtnType type) {
		var g = Tappable(Obj(name, parent));
		var b = g.AddComponent<CrossPromotionViewBtn>();
		b.crossPromotionViewController = view;
		b.crossPromotionViewBtnType = type;
		b.uis_bg = Sprite(g, "cp_btn_bg");
		b.uis_icon = Sprite(Obj(name + "Icon", g), "cp_" + type.ToString().ToLowerInvariant());
		b.enableColor = Color.white;
		b.disableColor = grey;
		return b;
	}

	/// <summary>The object named NAME, or with NAME#N the N-th of that name (clones share names); null when there is none.</summary>
	public GameObject Find(string name) {
		// "Creature#2" looks up "Creature" and returns the second object of that name in
		// Host.objects order. A leading "#" stays part of the name; when the suffix is not a
		// number, TryParse sets n to 0, Skip(-1) skips nothing, and the first object with the full
		// name is returned.
		int n = 1, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
		return Host.objects.Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
	}

	public T Find<T>(string name) where T : Component {
		var g = Find(name);
		// Null when no object matches or when the object lacks a T component.
		return g == null ? null : g.GetComponent<T>();
	}

	/// <summary>NGUI's OnClick to the object; returns null when delivered, else why the tap was refused.</summary>
	public string Click(string name) {
		var g = Find(name);
		if (g == null) return "no object " + name;
		// Checks run in order, so the first one that fails gives the reason returned.
		if (!g.activeInHierarchy) return name + " is not active";
		var c = g.GetComponent<Collider>();
		if (c == null) return name + " has no collider";
		if (!c.enabled) return name + "'s collider is disabled";
		Host.RunPendingStarts();	// the engine sends taps during a frame's Update, after its pending Starts
		// DontRequireReceiver makes a tap count as delivered even when no component handles
		// OnClick.
		g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return null;
	}

	/// <summary>The object as the screen shows it: a line for itself, one for each component.</summary>
	public string Show(string name) {
		var g = Find(name);
		if (g == null) return "no object " + name;
		var sb = new StringBuilder();
		// "active" when active in the hierarchy, "inactive (parent)" when active itself but under
		// an inactive parent, otherwise "inactive".
		sb.Append(name + ": " + (g.activeInHierarchy ? "active" : g.activeSelf ? "inactive (parent)" : "inactive") + ", position " + g.transform.localPosition);
		// Including inactive children and then keeping only components on this object gives all of
		// its own components, disabled ones included; Transform is left out.
		foreach (var c in g.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == g && !(c is Transform))) {
			sb.Append("\n  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
			if (c is UIWidget w) sb.Append(": colour " + w.color + ", depth " + w.depth);
			if (c is UISprite s) sb.Append(", sprite " + (s.spriteName ?? "none") + ", fill " + F(s.fillAmount));
			if (c is UILabel l) sb.Append(", text \"" + l.text + "\"");
			// Reports "no material", "none" when the material has no main texture, or its size,
			// such as "64x64".
			if (c is UITexture t) sb.Append(", texture " + (t.material == null ? "no material" : t.material.mainTexture == null ? "none" : t.material.mainTexture.width + "x" + t.material.mainTexture.height));
			if (c is UISlider sl) sb.Append(": value " + F(sl.sliderValue));
			if (c is AudioSource a) sb.Append(": clip " + (a.clip == null ? "none" : a.clip.name) + (a.isPlaying ? ", playing" : ""));
		}
		return sb.ToString();
	}

	/// <summary>Every object, indented under its parent, with active or not.</summary>
	public string List() {
		var sb = new StringBuilder();
		// Declared as null first so the lambda can call itself for each child.
		Action<Transform, string> each = null;
		each = (t, indent) => {
			sb.Append(indent + t.name + (t.gameObject.activeInHierarchy ? " active" : " inactive") + "\n");
			foreach (Transform ch in t) each(ch, indent + "  ");
		};
		// Only root objects start a walk; the (object) cast is the same plain null test as in
		// Build.
		foreach (var g in Host.objects) if ((object)g.transform.parent == null) each(g.transform, "");
		// Every line ends in a newline, so the last one is trimmed off.
		return sb.ToString().TrimEnd('\n');
	}

	/// <summary>
	/// Up to three decimals with the invariant culture: 0.5 gives "0.5", 1 gives "1", 0.12345 gives
	/// "0.123".
	/// </summary>
	static string F(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
}

}
