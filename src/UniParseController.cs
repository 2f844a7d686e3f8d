/*
 * Runs Parse queries and updates as coroutines on a scene singleton, polling each request once per
 * frame until it finishes. It then calls the caller's handler with a success flag. FindParseObject
 * turns a dictionary into a JSON where clause, and UpdateParseObject sets fields on an instance
 * before saving it. Both static entry points use the instance stored in Awake, so one must exist
 * and have woken first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UniParseController : MonoBehaviour {
	// static singleton property
	private static UniParseController _Instance;
	
	void Awake() {
		// Duplicates destroy themselves; unlike RemoteServiceController, this object is not marked
		// to survive scene loads.
		if(FindObjectsOfType(typeof(UniParseController)).Length > 1) {
			Debug.LogWarning("More than 1 UniParseController. Delete. Return.");
			DestroyImmediate(gameObject);
			return;
		}
		
		_Instance = this;	
	}
	
	public static void FindParseObject(string className, Dictionary<string, object> whereData, RemoteServiceController.BoolParseInstanceArrayDelegate handler) {
		// The handler is called in a later frame, after the coroutine sees the request finish.
		_Instance.StartCoroutine(_Instance.findParseObject(className, whereData, handler));
	}
	
	/// <summary>
	/// Builds where={"k":v,...} with booleans and numbers sent as JSON literals and every other
	/// value as a JSON string.
	/// </summary>
	IEnumerator findParseObject(string className, Dictionary<string, object> whereData, RemoteServiceController.BoolParseInstanceArrayDelegate handler) {
		ParseClass inspectClass = new ParseClass("/classes/" + className);
		ParseInstanceCollection piCollection = null;

		string data = string.Empty;
		if(whereData != null) {
			data = "where={";
			foreach(KeyValuePair<string, object> kvp in whereData) {
				// {a:"x", n:3, b:true} builds where={"a":"x","n":3,"b":true}.
				data += "\"" + escapeJsonString(kvp.Key) + "\":" + jsonValue(kvp.Value) + ",";
			}
			// Drops the trailing comma, if any.
			data = data.TrimEnd(',');
			// An empty dictionary yields where={}.
			data += "}";

			piCollection = inspectClass.List(data);
		}
		else {
			// With no filter, an empty string is passed to List.
			piCollection = inspectClass.List(data);
		}
		
		// Checks once per frame until the request reports completion.
		while(!piCollection.isDone) {
			yield return null;
		}

		// On error the handler gets false and no items.
		if (!string.IsNullOrEmpty(piCollection.error)){
			Debug.Log("Error: " + piCollection.error);
			handler(false, null);
		}
		else {
			handler(true, piCollection.items);
		}
	}

	/// <summary>
	/// Escapes backslashes, double quotes and control characters before embedding in the query.
	/// </summary>
	static string escapeJsonString(object value) {
		string s = System.Convert.ToString(value).Replace("\\", "\\\\").Replace("\"", "\\\"");
		return System.Text.RegularExpressions.Regex.Replace(s, "[\\x00-\\x1f]", m => "\\u" + ((int)m.Value[0]).ToString("x4"));
	}

	static string jsonValue(object value) {
		// A null value gives TypeCode.Empty and falls through to the string branch, where
		// Convert.ToString turns it into an empty string, so it is sent as "".
		System.TypeCode tc = System.Convert.GetTypeCode(value);
		if (tc == System.TypeCode.Boolean) {
			return (bool)value ? "true" : "false";
		}
		// SByte through Decimal covers every integer and floating type; the invariant culture
		// keeps 1.5 as "1.5" rather than "1,5".
		if (tc >= System.TypeCode.SByte && tc <= System.TypeCode.Decimal) {
			return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}
		return "\"" + escapeJsonString(value) + "\"";
	}


	// update
	public static void UpdateParseObject(ParseInstance pInstance, Dictionary<string, object> updateTo, RemoteServiceController.BoolParseInstanceDelegate handler) {
		_Instance.StartCoroutine(_Instance.updateParseObject(pInstance, updateTo, handler));	
	}
	
	IEnumerator updateParseObject(ParseInstance pInstance, Dictionary<string, object> updateTo, RemoteServiceController.BoolParseInstanceDelegate handler) {
		foreach(KeyValuePair<string, object> kvp in updateTo) {
			// Fields are set on the instance first; Update then sends them to the server.
			pInstance.Set(kvp.Key, kvp.Value);
		}

		pInstance.Update();
		
		while(!pInstance.isDone) {
			yield return null;
		}
		
		if (!string.IsNullOrEmpty(pInstance.error)){
			Debug.Log("Error: " + pInstance.error);
			// The handler gets the instance on failure as well as on success.
			handler(false, pInstance);
		}
		else {
			handler(true, pInstance);
		}
	}
}
