// Stand-in for UnityEngine's Object and GameObject (no engine here): identity, destroy, clone, activation and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public class Object {
	string _name;
	internal bool destroyed;

	public string name {
		get { return this is Component c && (object)c.gameObject != null ? c.gameObject.name : _name; }
		set { if (this is Component c && (object)c.gameObject != null) c.gameObject.name = value; else _name = value; }
	}

	// A destroyed object compares equal to null, as in Unity.
	public static bool operator ==(Object a, Object b) {
		bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return o != null; }
	public override bool Equals(object o) { return base.Equals(o); }
	public override int GetHashCode() { return base.GetHashCode(); }
	/// <summary>
	/// Unity writes the full type name, as in "Cube (UnityEngine.GameObject)". This uses the short
	/// name and gives "Cube (GameObject)".
	/// </summary>
	public override string ToString() { return name + " (" + GetType().Name + ")"; }

	public static Object Instantiate(Object original) {
		if (original is Material m) return new Material(m);
		if (original is GameObject g) return g.Clone();
		if (original is Component c) return ((GameObject)Instantiate(c.gameObject)).GetComponent(c.GetType());
		// Any type other than the three above throws here, while Unity can copy any Object, such
		// as a ScriptableObject.
		throw new ArgumentException("Instantiate: cannot copy " + original);
	}

	// Destroy takes effect at the end of the current (or next) Host frame.
	public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }
	public static void DestroyImmediate(Object obj) { if (obj) obj.Kill(); }
	/// <summary>
	/// Empty body: nothing is marked, and Host.Reset forgets such objects along with all others; in
	/// Unity they survive a scene load.
	/// </summary>
	public static void DontDestroyOnLoad(Object obj) {}

	/// <summary>
	/// Only components are tested, so typeof(GameObject) yields nothing here, unlike Unity, which
	/// returns the active GameObjects.
	/// </summary>
	public static Object[] FindObjectsOfType(Type type) {
		var l = new List<Object>();
		foreach (var g in Host.all)
			if (g.activeInHierarchy)
				foreach (var c in g.comps) if (type.IsInstanceOfType(c)) l.Add(c);
		return l.ToArray();
	}

	internal virtual void Kill() { destroyed = true; }
	internal Object Copy() { return (Object)MemberwiseClone(); }
}

public sealed class GameObject : Object {
	internal readonly List<Component> comps = new List<Component>();
	bool _active = true;

	public Transform transform { get; }
	public bool activeSelf { get { return _active; } }
	public bool activeInHierarchy {
		get { var p = transform._parent; return _active && ((object)p == null || p.gameObject.activeInHierarchy); }
	}

	public GameObject(string name = "New Game Object") {
		this.name = name;
		transform = new Transform { gameObject = this, awoken = true };
		comps.Add(transform);
		Host.all.Add(this);
	}

	public void SetActive(bool value) { Change(() => _active = value); }
	public void SetActiveRecursively(bool state) { Change(() => Each(g => g._active = state)); }

	internal void Each(Action<GameObject> f) {
		f(this);
		foreach (var t in transform.children.ToArray()) t.gameObject.Each(f);
	}

	// Runs change, then Awake/OnEnable or OnDisable on every object of this tree whose activeInHierarchy flipped.
	internal void Change(Action change) {
		var nodes = new List<GameObject>();
		Each(nodes.Add);
		var before = nodes.ConvertAll(n => n.activeInHierarchy);
		change();
		for (int i = 0; i < nodes.Count; i++) {
			var n = nodes[i];
			bool now = n.activeInHierarchy;
			if (now == before[i] || n.destroyed) continue;
			foreach (var c in n.comps.ToArray()) {
				if (c.destroyed || n.activeInHierarchy != now) continue;
				if (now) c.Activate(); else c.Deactivate();
			}
			if (!now) Host.StopRoutines(c => c.owner.gameObject == n);
		}
	}

	internal override void Kill() {
		if (destroyed) return;
		var nodes = new List<GameObject>();
		Each(nodes.Add);
		foreach (var n in nodes) foreach (var c in n.comps.ToArray()) c.Kill();
		foreach (var n in nodes) { n.destroyed = true; Host.all.Remove(n); }
		var p = transform._parent;
		if ((object)p != null) p.children.Remove(transform);
	}

	public T GetComponent<T>() {
		foreach (var c in comps) if (c is T t) return t;
		return default(T);
	}
	public Component GetComponent(Type type) {
		foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
		return null;
	}
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var l = new List<T>();
		Collect(l, includeInactive);
		return l.ToArray();
	}
	void Collect<T>(List<T> l, bool includeInactive) {
		if (!includeInactive && !activeInHierarchy) return;
		foreach (var c in comps) if (c is T t) l.Add(t);
		foreach (var ch in transform.children) ch.gameObject.Collect(l, includeInactive);
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type type) {
		var c = (Component)Activator.CreateInstance(type, true);
		c.gameObject = this;
		comps.Add(c);
		if (activeInHierarchy) c.Activate();
		return c;
	}

	// Calls the named method (public or not) on every component; inactive objects get nothing.
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		if (!activeInHierarchy) return;
		bool hit = false;
		foreach (var c in comps.ToArray())
			if (!c.destroyed) hit |= value != null && Host.Call(c, methodName, value) || Host.Call(c, methodName);
		if (!hit && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}
	public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

	/// <summary>
	/// The argument is matched against names as a whole, so a path such as "Arm/Hand" is not walked
	/// down the hierarchy as Unity's Find does.
	/// </summary>
	public static GameObject Find(string name) {
		foreach (var g in Host.all) if (g.activeInHierarchy && g.name == name) return g;
		return null;
	}

	// Copy of this tree: components shallow-copied, references into the tree remapped, Awake on the active copy.
	internal GameObject Clone() {
		var map = new Dictionary<Object, Object>();
		var copy = CopyTree(map, null);
		copy.name = name + "(Clone)";
		foreach (var v in map.Values) if (v is Component c && !(c is Transform)) Remap(c, map);
		copy.SetActive(_active);
		return copy;
	}

	GameObject CopyTree(Dictionary<Object, Object> map, Transform parent) {
		var g = new GameObject(name) { _active = (object)parent != null && _active };
		var t = g.transform;
		t.localPosition = transform.localPosition;
		t.localScale = transform.localScale;
		t.localEulerAngles = transform.localEulerAngles;
		if ((object)parent != null) { t._parent = parent; parent.children.Add(t); }
		map[this] = g;
		map[transform] = t;
		foreach (var c in comps) {
			if (c is Transform) continue;
			// Copies every field, including private and unserialized ones, and shares reference
			// values unless Remap replaces them. Unity's Instantiate copies only serialized
			// fields.
			var k = (Component)c.Copy();
			k.gameObject = g;
			k.awoken = false;
			if (k is MonoBehaviour mb) mb.started = false;
			g.comps.Add(k);
			map[c] = k;
		}
		foreach (var ch in transform.children) ch.gameObject.CopyTree(map, t);
		return g;
	}

	static void Remap(Component c, Dictionary<Object, Object> map) {
		Func<object, object> re = e => e is Object o && map.TryGetValue(o, out var r) ? r : e;
		for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				object v = f.GetValue(c);
				if (v is Object) f.SetValue(c, re(v));
				else if (v is Array a && a.Rank == 1) {
					var a2 = (Array)a.Clone();
					for (int i = 0; i < a2.Length; i++) a2.SetValue(re(a2.GetValue(i)), i);
					f.SetValue(c, a2);
				}
				else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
					var l2 = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) l2.Add(re(e));
					f.SetValue(c, l2);
				}
			}
	}
}

}
