using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Coroutine host for Parse REST requests; callers use the static methods, which need an instance
/// in the scene before any call.
/// </summary>
public class UniParseController : MonoBehaviour {
	// static singleton property
	private static UniParseController _Instance;
	
	void Awake() {
		if(FindObjectsOfType(typeof(UniParseController)).Length > 1) {
			Debug.LogWarning("More than 1 UniParseController. Delete. Return.");
			DestroyImmediate(gameObject);
			return;
		}
		
		_Instance = this;	
	}
	
	public static void FindParseObject(string className, Dictionary<string, object> whereData, RemoteServiceController.BoolParseInstanceArrayDelegate handler) {
		_Instance.StartCoroutine(_Instance.findParseObject(className, whereData, handler));
	}
	
	/// <summary>
	/// Builds where={"k":"v",...} with every value sent as a JSON string, so non-string fields
	/// compare as text.
	/// </summary>
	IEnumerator findParseObject(string className, Dictionary<string, object> whereData, RemoteServiceController.BoolParseInstanceArrayDelegate handler) {
		ParseClass inspectClass = new ParseClass("/classes/" + className);
		ParseInstanceCollection piCollection = null;

		string data = string.Empty;
		if(whereData != null) {
			data = "where={";
			foreach(KeyValuePair<string, object> kvp in whereData) {
				data += "\"" + escapeJsonString(kvp.Key) + "\":\"" + escapeJsonString(kvp.Value) + "\",";
			}
			// Drops the trailing comma; an empty dictionary would instead remove the opening
			// brace.
			data = data.Remove(data.Length - 1, 1);
			data += "}";

			piCollection = inspectClass.List(data);
		}
		else {
			piCollection = inspectClass.List(data);
		}
		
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
	/// Escapes only backslashes and double quotes before embedding in the query.
	/// </summary>
	static string escapeJsonString(object value) {
		return System.Convert.ToString(value).Replace("\\", "\\\\").Replace("\"", "\\\"");
	}


	// update
	public static void UpdateParseObject(ParseInstance pInstance, Dictionary<string, object> updateTo, RemoteServiceController.BoolParseInstanceDelegate handler) {
		_Instance.StartCoroutine(_Instance.updateParseObject(pInstance, updateTo, handler));	
	}
	
	/// <summary>
	/// Fields are set locally first, then sent in one update request.
	/// </summary>
	IEnumerator updateParseObject(ParseInstance pInstance, Dictionary<string, object> updateTo, RemoteServiceController.BoolParseInstanceDelegate handler) {
		foreach(KeyValuePair<string, object> kvp in updateTo) {
			pInstance.Set(kvp.Key, kvp.Value);
		}

		pInstance.Update();
		
		while(!pInstance.isDone) {
			yield return null;
		}
		
		if (!string.IsNullOrEmpty(pInstance.error)){
			Debug.Log("Error: " + pInstance.error);
			handler(false, pInstance);
		}
		else {
			handler(true, pInstance);
		}
	}
}
