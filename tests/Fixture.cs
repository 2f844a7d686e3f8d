/*
 * Give each test a fresh game. Build resets singletons and static delegates left by an earlier
 * test, hooks the log and builds the scene. Dispose fails the test on any logged exception and
 * removes the temporary folder. The helpers write PlayerPrefs and Parse data files into that
 * folder in the formats the stubs read, and query the scene by object name. Tests run one at a
 * time because the game and the stubs keep static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable {
	public const string App = "com.example.creaturefield";
	protected static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f);
	protected Scene s;
	/// <summary>
	/// Holds every log message since Build, with an exception's stack trace appended to its text.
	/// </summary>
	protected readonly List<(string text, LogType type)> log = new List<(string, LogType)>();
	/// <summary>
	/// A folder for each instance, so tests never share the files they write.
	/// </summary>
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	static bool fresh = true;

	protected void Build(DeviceOptions o = null) {
		o = o ?? new DeviceOptions();
		o.seed = o.seed ?? 1;
		// In a fresh process there is nothing to undo, and the ad controllers' static constructors need a scene first.
		if (!fresh) ResetStatics();
		fresh = false;
		Application.logMessageReceived += (text, stack, type) => log.Add((type == LogType.Exception ? text + "\n" + stack : text, type));
		s = Scene.Build(o);
	}

	static void ResetStatics() {
		// Null every static field named _Instance or of delegate type in the game's assembly,
		// leaving readonly and const fields alone. Types with open generic parameters are skipped
		// because their fields cannot be set.
		foreach (var t in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsLiteral && (f.Name == "_Instance" || typeof(Delegate).IsAssignableFrom(f.FieldType)))
					f.SetValue(null, null);
	}

	public void Dispose() {
		// The folder is removed even when the assertion fails.
		try { Assert.Empty(log.Where(l => l.type == LogType.Exception).Select(l => l.text)); }
		finally { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
	}

	protected bool Logged(string part) => log.Any(l => l.text.Contains(part));
	protected int Count(string part) => log.Count(l => l.text.Contains(part));
	protected string Text(string name) => s.Find<UILabel>(name).text;
	protected string Sprite(string name) => s.Find<UISprite>(name).spriteName;
	protected bool Active(string name) => s.Find(name).activeInHierarchy;
	protected static PlayerData Player => GameData.GetInstance().currentPlayerData;
	protected static CreatureGenerator Gen => CreatureGenerator.GetInstance();
	protected static CrossPromotionViewController Cp => CrossPromotionViewController.GetInstance();

	// Knock the creature out, then eat it.
	protected void Eat(string name) {
		Assert.Null(s.Click(name));
		Host.Wait(0.3f);
		Assert.Null(s.Click(name));
		Host.Wait(0.8f);
	}

	protected string Write(string name, string text) {
		Directory.CreateDirectory(dir);
		var path = Path.Combine(dir, name);
		File.WriteAllText(path, text);
		return path;
	}

	protected string Prefs(int lv = 1, int exp = 0, int slots = 0, int tutorial = 0) {
		var data = XMLSerializer.Serialize(new PlayerData { currentLv = lv, currentExp = exp, savedFeverModeSlot = slots });
		// The values carry the "s:" and "i:" tags that the PlayerPrefs stub expects.
		return Write("prefs.json", JsonSerializer.Serialize(new Dictionary<string, string> { ["PlayerData"] = "s:" + data, ["ShowVideoTutorial"] = "i:" + tutorial }));
	}

	// A Parse data folder with these AppConfig and RemotePoints rows.
	protected string Data(object[] configRows, object[] pointRows = null) {
		Write("AppConfig.json", JsonSerializer.Serialize(configRows));
		Write("RemotePoints.json", JsonSerializer.Serialize(pointRows ?? new object[0]));
		return dir;
	}

	// An AppConfig row: the local config with another versionCode, network weights, an auto-show interval and any other edit.
	protected static object Row(string forVersion, int version, bool debug = false, string app = App, int cb = 1, int hz = 1, int auto = -1, string autoAd = "Interstitial", Func<string, string> edit = null) {
		// Each Replace matches only the config's default value (version 1, weight 1, interval -1).
		// If the resource file changed, the row would stay unedited without any error.
		var xml = File.ReadAllText(Path.Combine(Host.resourcesPath, "AppConfig.xml"))
			.Replace("<versionCode>1<", "<versionCode>" + version + "<")
			.Replace("Chartboost</network><weight>1<", "Chartboost</network><weight>" + cb + "<")
			.Replace("Heyzap</network><weight>1<", "Heyzap</network><weight>" + hz + "<")
			.Replace("<autoShow" + autoAd + "Interval>-1<", "<autoShow" + autoAd + "Interval>" + auto + "<");
		xml = edit == null ? xml : edit(xml);
		return new { appID = app, forVersion, debug, appConfig = xml };
	}
}
