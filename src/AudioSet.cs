/*
 * Clips are found by a linear search of the inspector-set profiles by name. Effects go through
 * as_sfx with PlayOneShot, so they can overlap. Music replaces the clip on as_bgm and loops. The
 * static calls all go through _Instance, which is set in Awake.
 */
using UnityEngine;

/// <summary>
/// Plays sounds by profile name: effects once, and the normal or fever music ("bgm",
/// "feverBgm") in a loop.
/// </summary>
public class AudioSet : MonoBehaviour {
	
	public AudioProfile[] audioProfiles;
	public AudioSource as_sfx;
	public AudioSource as_bgm;
	
	static AudioSet _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(AudioSet)).Length > 1) {
			Debug.LogWarning("More than 1 AudioSet. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
	}
	
	void Start() {
		PlayBgm();
	}
	
	public static AudioSet GetInstance() {
		return _Instance;
	}
	
	AudioClip getClip(string name) {
		foreach (AudioProfile ap in audioProfiles) {
			if (ap.name == name) {
				return ap.clip;
			}
		}
		// An unknown name gives null; playSFX then plays nothing, while playMusic assigns the null
		// clip and still calls Play.
		Debug.LogWarning("! AudioSet ! No sound named " + name);
		return null;
	}
	
	public static void playSFX(string name) {
		AudioClip clip = _Instance.getClip(name);
		if (clip != null) {
			_Instance.as_sfx.PlayOneShot(clip);
		}
	}
	
	public static void PlayBgm() {
		_Instance.playMusic("bgm");
	}
	
	public static void PlayFeverBgm() {
		_Instance.playMusic("feverBgm");
	}
	
	void playMusic(string name) {
		as_bgm.clip = getClip(name);
		as_bgm.loop = true;
		as_bgm.Play();
	}
}
