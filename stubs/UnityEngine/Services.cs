// Stand-in for UnityEngine's Debug, Application, PlayerPrefs, Resources, assets and WWW (no engine here): console, files and HttpClient.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {

public enum LogType { Error, Assert, Warning, Log, Exception }

public enum SystemLanguage {
	Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
	Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
	Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
	Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
}

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

public static class Debug {
	public static bool isDebugBuild { get; set; }

	public static void Log(object message) { Write(Text(message), "", LogType.Log); }
	public static void LogWarning(object message) { Write(Text(message), "", LogType.Warning); }
	public static void LogError(object message) { Write(Text(message), "", LogType.Error); }
	public static void LogException(Exception exception) {
		Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
	}

	static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	static void Write(string condition, string stackTrace, LogType type) {
		Console.WriteLine((type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ") + condition);
		Application.Raise(condition, stackTrace, type);
	}
}

public static class Application {
	public delegate void LogCallback(string condition, string stackTrace, LogType type);
	public static event LogCallback logMessageReceived;

	public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
	public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
	public static bool isEditor { get { return false; } }

	/// <summary>
	/// Only logs the URL in this stub, unlike Unity, which hands the URL to the system to open.
	/// </summary>
	public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	/// <summary>
	/// Only logs here, unlike Unity, where Quit closes the running player.
	/// </summary>
	public static void Quit() { Debug.Log("Application.Quit"); }

	internal static void Raise(string condition, string stackTrace, LogType type) {
		var h = logMessageReceived;
		if (h != null) h(condition, stackTrace, type);
	}
}

// Values live in memory; with filePath set they are read from that file on first use and written by Save().
public static class PlayerPrefs {
	static string path;
	static Dictionary<string, string> data;

	public static string filePath { get { return path; } set { path = value; data = null; } }

	static Dictionary<string, string> Data {
		get {
			if (data == null)
				data = path != null && File.Exists(path)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
					: new Dictionary<string, string>();
			return data;
		}
	}
	// Each value is stored as "i:", "f:" or "s:" followed by its text.
	static string Get(string key, char tag) {
		return Data.TryGetValue(key, out var v) && v.Length >= 2 && v[0] == tag ? v.Substring(2) : null;
	}
	static void Set(string key, char tag, string value) { Data[key] = tag + ":" + value; }
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v != null ? int.Parse(v, inv) : defaultValue; }
	public static float GetFloat(string key, float defaultValue = 0f) { var v = Get(key, 'f'); return v != null ? float.Parse(v, inv) : defaultValue; }
	public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
	public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(inv)); }
	public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", inv)); }
	public static void SetString(string key, string value) { Set(key, 's', value); }
	public static bool HasKey(string key) { return Data.ContainsKey(key); }
	public static void DeleteKey(string key) { Data.Remove(key); }
	public static void DeleteAll() { Data.Clear(); }
	public static void Save() {
		if (path == null) return;
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllText(path, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
	}
}

// Text assets from Host.resourcesPath: path.txt, .xml, .json or .bytes.
public static class Resources {
	/// <summary>
	/// Reads loose files under Host.resourcesPath and can return only a TextAsset, unlike Unity,
	/// which loads built-in Resources assets of any type.
	/// </summary>
	public static Object Load(string path) {
		foreach (var ext in new[] { ".txt", ".xml", ".json", ".bytes" }) {
			var file = Path.Combine(Host.resourcesPath, path + ext);
			if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
		}
		return null;
	}
	public static T Load<T>(string path) where T : Object { return Load(path) as T; }
}

public class TextAsset : Object {
	public byte[] bytes { get; }
	public string text { get { var s = Encoding.UTF8.GetString(bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }

	public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) {}
	internal TextAsset(byte[] bytes) { this.bytes = bytes; }
}

public class Texture : Object {
	public int width { get; protected set; }
	public int height { get; protected set; }
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Material : Object {
	public Texture mainTexture;

	public Material() {}
	public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
}

public class AudioClip : Object {
	public AudioClip(string name) { this.name = name; }
}

// file:// reads from disk (relative paths against AppContext.BaseDirectory), http(s) through HttpClient.
// Done from the frame after it was made on; the Host waits for the download then, so a fetch takes one frame of game time.
public class WWW {
	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
	readonly int frame = Time.frameCount;
	readonly Task<(byte[] data, string error)> task;

	public string url { get; }

	public WWW(string url) {
		this.url = url;
		if (url.StartsWith("file://")) {
			var p = url.Substring(7);
			if (!Path.IsPathRooted(p)) p = Path.Combine(AppContext.BaseDirectory, p);
			task = Task.FromResult(File.Exists(p) ? (File.ReadAllBytes(p), (string)null) : (null, "Couldn't open file " + p));
		}
		else if (Application.internetReachability == NetworkReachability.NotReachable)
			task = Task.FromResult<(byte[], string)>((null, "Cannot connect to destination host"));
		else task = Fetch(url);
	}

	static async Task<(byte[], string)> Fetch(string url) {
		try {
			using (var r = await http.GetAsync(url)) {
				var b = await r.Content.ReadAsByteArrayAsync();
				return (b, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
			}
		} catch (Exception e) {
			return (null, e.Message);
		}
	}

	/// <summary>
	/// Unlike Unity's WWW, which finishes in the background, the result here counts as done only
	/// once a frame has passed since construction, and the first check after that blocks until the
	/// download or file read ends.
	/// </summary>
	public bool isDone { get { if (Time.frameCount <= frame) return false; task.Wait(); return true; } }
	public string error { get { return isDone ? task.Result.error : null; } }
	public byte[] bytes { get { return isDone ? task.Result.data : null; } }
	public string text { get { var b = bytes; return b == null ? "" : Encoding.UTF8.GetString(b); } }

	// A new Texture2D sized from the PNG header; null when the data is no PNG.
	public Texture2D texture {
		// Only width and height are read from the PNG header and no pixels are decoded, unlike
		// Unity, which loads the image into the texture.
		get {
			var b = bytes;
			if (b == null || b.Length < 24 || b[0] != 0x89 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return null;
			return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
		}
	}
	static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
}

}
