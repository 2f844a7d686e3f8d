// Stand-in for NGUI's Localization (no NGUI here): the CSV text asset "Localization" from Resources, one key a line, a column per language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization {
	static string current;
	static Dictionary<string, string> table;

	// The language names of the header line "KEY,english,chinese,...".
	public static string[] knownLanguages {
		get {
			var rows = Rows();
			if (rows.Count == 0) return new string[0];
			return rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		}
	}

	// Setting loads that language's column; an unknown name is ignored.
	public static string language {
		get { return current; }
		set {
			var rows = Rows();
			int col = rows.Count > 0 ? rows[0].FindIndex(1, n => n == value) : -1;
			if (col < 1) {
				Debug.LogWarning("Localization: unknown language " + value);
				return;
			}
			current = value;
			table = new Dictionary<string, string>();
			for (int i = 1; i < rows.Count; i++)
				if (rows[i].Count > col && rows[i][0].Length > 0) table[rows[i][0]] = rows[i][col];
		}
	}

	// The value in the current language (the first one if none was set); the key itself when missing.
	public static string Get(string key) {
		if (table == null) {
			var langs = knownLanguages;
			if (langs.Length > 0) language = langs[0];
		}
		return key != null && table != null && table.TryGetValue(key, out var v) && v.Length > 0 ? v : key;
	}

	static List<List<string>> Rows() {
		var rows = new List<List<string>>();
		var asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return rows;
		foreach (var line in asset.text.Split('\n')) {
			var l = line.TrimEnd('\r');
			if (l.Length > 0) rows.Add(Split(l));
		}
		return rows;
	}

	// Values split at commas; a value in double quotes may hold commas and "" for a quote.
	static List<string> Split(string line) {
		var values = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++) {
			char c = line[i];
			if (quoted) {
				if (c != '"') sb.Append(c);
				else if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { values.Add(sb.ToString()); sb.Clear(); }
			else sb.Append(c);
		}
		values.Add(sb.ToString());
		return values;
	}
}
