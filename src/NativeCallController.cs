/*
 * Gives scripts access to a native OpenURL function through a scene singleton that is set in
 * Awake.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeCallController : MonoBehaviour {
	// static singleton property
	private static NativeCallController _Instance;
	
	void Awake() {
		// Every instance overwrites the static field, so the last one to wake is the one
		// GetInstance returns.
		_Instance = this;	
	}
	
	public static NativeCallController GetInstance() { return _Instance; }
	
	/// <summary>
	/// "__Internal" binds to a function linked statically into the app binary, as done for Unity
	/// iOS builds.
	/// </summary>
	[DllImport("__Internal")]
	public static extern string OpenURL(string url);
	
	public void openURL(string url) {
		OpenURL(url);
	}
}
