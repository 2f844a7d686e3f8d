// Stand-in for the UniParse REST client and the Parse server behind it (backend service; not
// rebuilt): ParseServer answers from JSON files in dataFolder and keeps updates in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>A request answers on a later frame than the one it was made on; an error answers at once.</summary>
public abstract class ParseRequest {
	int requestFrame = int.MinValue;
	public string error;
	public bool isDone { get { return Time.frameCount > requestFrame; } }

	protected void answer(string requestError) {
		error = requestError;
		requestFrame = requestError == null ? Time.frameCount : int.MinValue;
	}
}

public class ParseClass {
	readonly string endpoint;
	public ParseClass(string endpoint) { this.endpoint = endpoint; }
	public ParseInstanceCollection List(string query) { return new ParseInstanceCollection(endpoint, query); }
}

public class ParseInstanceCollection : ParseRequest {
	public ParseInstance[] items;

	internal ParseInstanceCollection(string endpoint, string query) {
		List<JsonObject> rows;
		string err = ParseServer.find(endpoint, query, out rows);
		if (err == null)
			items = rows.ConvertAll(row => new ParseInstance(endpoint, (JsonObject)row.DeepClone())).ToArray();
		answer(err);
	}
}

public class ParseInstance : ParseRequest {
	readonly string endpoint;
	readonly JsonObject fields;
	readonly JsonObject changed = new JsonObject();

	internal ParseInstance(string endpoint, JsonObject fields) { this.endpoint = endpoint; this.fields = fields; }

	/// <summary>The stored JSON value converted to T; default(T) when missing, null or not convertible.</summary>
	public T Get<T>(string key) {
		JsonNode node = fields[key];
		if (node == null)
			return default(T);
		JsonValueKind kind = node.GetValueKind();
		try {
			object value = kind == JsonValueKind.Number && typeof(T) != typeof(string) ? node.GetValue<decimal>()
				: kind == JsonValueKind.True || kind == JsonValueKind.False ? kind == JsonValueKind.True : (object)ParseServer.text(node);
			return value is T ? (T)value : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
		}
		catch (SystemException) {
			return default(T);
		}
	}

	public void Set(string key, object value) {
		fields[key] = value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType());
		changed[key] = fields[key]?.DeepClone();
	}

	/// <summary>Sends the fields set since the last load or update to the server.</summary>
	public void Update() {
		string err = ParseServer.update(endpoint, Get<string>("objectId"), changed);
		if (err == null)
			changed.Clear();
		answer(err);
	}
}

/// <summary>Replacement for the Parse server: the rows of a class come from dataFolder/ClassName.json.</summary>
public static class ParseServer {
	/// <summary>Host setting: the folder of the class files; unset or missing makes every request fail.</summary>
	public static string dataFolder;
	static readonly Dictionary<string, List<JsonObject>> loaded = new Dictionary<string, List<JsonObject>>();

	/// <summary>Forgets the rows and updates held in memory; the next request reads the files again.</summary>
	public static void Reset() { loaded.Clear(); }

	// The rows of the endpoint's class, read on first use; returns an error text or null.
	static string rowsOf(string endpoint, out List<JsonObject> rows) {
		rows = null;
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return "The Internet connection appears to be offline.";
		if (string.IsNullOrEmpty(dataFolder) || !Directory.Exists(dataFolder))
			return "Could not connect to the server (no data folder '" + dataFolder + "')";
		if (endpoint == null || !endpoint.StartsWith("/classes/", StringComparison.Ordinal))
			return "Unknown endpoint: " + endpoint;
		string className = endpoint.Substring("/classes/".Length), file = Path.GetFullPath(Path.Combine(dataFolder, className + ".json"));
		if (loaded.TryGetValue(file, out rows))
			return null;
		rows = new List<JsonObject>();
		try {
			foreach (JsonNode row in File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new JsonArray()) {
				JsonObject obj = (JsonObject)row.DeepClone();
				if (obj["objectId"] == null)
					obj["objectId"] = className + (rows.Count + 1);
				rows.Add(obj);
			}
		}
		catch (Exception e) {
			rows = null;
			return "Bad data file " + file + ": " + e.Message;
		}
		loaded[file] = rows;
		return null;
	}

	/// <summary>A value as the text a where-query compares: strings as they are, bools true/false, numbers as written.</summary>
	internal static string text(JsonNode node) {
		JsonValueKind kind = node.GetValueKind();
		return kind == JsonValueKind.String ? node.GetValue<string>() : kind == JsonValueKind.True ? "true" : kind == JsonValueKind.False ? "false" : node.ToJsonString();
	}

	/// <summary>Answers "where={...}" (each field matched by JSON value, type included, as Parse does; a missing field doesn't match) or "" (all rows).</summary>
	internal static string find(string endpoint, string query, out List<JsonObject> found) {
		found = null;
		List<JsonObject> rows;
		string err = rowsOf(endpoint, out rows);
		if (err != null)
			return err;
		JsonObject where = null;
		if (!string.IsNullOrEmpty(query)) {
			try { where = query.StartsWith("where=", StringComparison.Ordinal) ? JsonNode.Parse(query.Substring(6)) as JsonObject : null; }
			catch (JsonException) { }
			if (where == null)
				return "Bad query: " + query;
		}
		found = rows.FindAll(row => where == null || matches(row, where));
		return null;
	}

	static bool matches(JsonObject row, JsonObject where) {
		foreach (KeyValuePair<string, JsonNode> condition in where) {
			JsonNode value = row[condition.Key];
			if (value == null || condition.Value == null || !JsonNode.DeepEquals(value, condition.Value))
				return false;
		}
		return true;
	}

	internal static string update(string endpoint, string objectId, JsonObject fields) {
		List<JsonObject> rows;
		string err = rowsOf(endpoint, out rows);
		if (err != null)
			return err;
		JsonObject row = rows.Find(r => r["objectId"] != null && text(r["objectId"]) == objectId);
		if (row == null)
			return "Object not found: " + endpoint + "/" + objectId;
		foreach (KeyValuePair<string, JsonNode> field in fields)
			row[field.Key] = field.Value?.DeepClone();
		return null;
	}
}
