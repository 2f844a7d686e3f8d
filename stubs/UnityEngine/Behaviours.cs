// Stand-in for UnityEngine's Component, Transform, Behaviour, MonoBehaviour and the small built-in components (no engine here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

[AttributeUsage(AttributeTargets.Method)]
public sealed class ContextMenuAttribute : Attribute {
	public ContextMenuAttribute(string itemName) {}
}

public class Component : Object {
	internal bool awoken;

	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public Collider collider { get { return GetComponent<Collider>(); } }

	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		gameObject.SendMessage(methodName, value, options);
	}

	// The object became active in hierarchy: Awake the first time, then OnEnable.
	internal void Activate() {
		if (!awoken) { awoken = true; Host.Call(this, "Awake"); }
		if (!destroyed && this is Behaviour b && b.enabled && gameObject.activeInHierarchy) Host.Call(this, "OnEnable");
	}
	internal void Deactivate() {
		if (awoken && this is Behaviour b && b.enabled) Host.Call(this, "OnDisable");
	}
	internal override void Kill() {
		if (destroyed) return;
		if (gameObject.activeInHierarchy) Deactivate();
		if (awoken) Host.Call(this, "OnDestroy");
		destroyed = true;
		if (!(this is Transform)) gameObject.comps.Remove(this);
		Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		Host.StopRoutines(c => ReferenceEquals(c.owner, this));
	}
}

public class Transform : Component, IEnumerable {
	internal Transform _parent;
	internal readonly List<Transform> children = new List<Transform>();

	public Vector3 localPosition { get; set; }
	public Vector3 localScale { get; set; } = Vector3.one;
	public Vector3 localEulerAngles { get; set; }

	// Re-parenting keeps the local values; activeInHierarchy follows the new parent.
	public Transform parent {
		get { return _parent; }
		// Unity's setter keeps the world position and rewrites the local values. This one leaves
		// the local values as they are, so under a moved or scaled parent the object lands
		// elsewhere than it would in Unity.
		set {
			gameObject.Change(() => {
				if ((object)_parent != null) _parent.children.Remove(this);
				_parent = value;
				if ((object)value != null) value.children.Add(this);
			});
		}
	}
	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }
	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

	public Transform Find(string name) {
		Transform t = this;
		foreach (var part in name.Split('/')) {
			t = t.children.Find(c => c.name == part);
			if ((object)t == null) return null;
		}
		return t;
	}

	/// <summary>
	/// Adds the angles per axis and wraps each into [0, 360), so 350 + 20 gives 10. Unity composes
	/// quaternions in local space, so turns about more than one axis give other results.
	/// </summary>
	public void Rotate(Vector3 eulerAngles) {
		var e = localEulerAngles + eulerAngles;
		localEulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
	}
	public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
	static float Wrap(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
}

public class Behaviour : Component {
	bool _enabled = true;

	public bool enabled {
		get { return _enabled; }
		set {
			if (_enabled == value) return;
			_enabled = value;
			if (awoken && !destroyed && gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
		}
	}
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
	public void InvokeRepeating(string methodName, float time, float repeatRate) {
		Host.invokes.Add(new Host.Invocation { owner = this, name = methodName, due = Time.time + time, rate = repeatRate });
	}
	public void CancelInvoke() { Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
	public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName); }
	public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.name == methodName); }

	// Runs the routine up to its first yield at once, then on the Host frames.
	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!gameObject.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { owner = this, routine = routine };
		Host.routines.Add(c);
		c.Step();
		return c;
	}
	public void StopAllCoroutines() { Host.StopRoutines(c => ReferenceEquals(c.owner, this)); }
}

public sealed class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal object wait;
	internal float until;
	internal int frame;
	internal bool done;

	internal Coroutine() {}

	internal bool Ready {
		get {
			if (wait is Coroutine c) return c.done;
			if (wait is WWW w) return w.isDone;
			return Time.frameCount > frame && Time.time >= until - 1e-4f;
		}
	}

	internal void Step() {
		try {
			if (!routine.MoveNext()) {
				done = true;
				// Whoever waits on this one goes on at once.
				foreach (var w in Host.routines.ToArray()) if (!w.done && w.wait == this) w.Step();
				return;
			}
			wait = routine.Current;
			frame = Time.frameCount;
			until = wait is WaitForSeconds s ? Time.time + s.seconds : 0f;
			if (wait is IEnumerator e) wait = owner.StartCoroutine(e);
		} catch (Exception e) {
			done = true;
			Debug.LogException(e);
		}
	}
}

public class Collider : Behaviour {}

public class ParticleSystem : Component {
	public float emissionRate = 10f;
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public float volume = 1f;
	public bool isPlaying { get; private set; }

	/// <summary>
	/// Nothing is played; the clip name is only logged. isPlaying stays true until Stop, even for a
	/// non-looping clip, while Unity clears it when the clip ends.
	/// </summary>
	public void Play() { isPlaying = true; Report(clip); }
	public void Stop() { isPlaying = false; }
	public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Report(clip); }
	void Report(AudioClip c) { Debug.Log("Audio " + name + ": " + (c ? c.name : "none")); }
}

}
