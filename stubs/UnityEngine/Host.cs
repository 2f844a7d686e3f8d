// Stand-in for the Unity player loop, Time and Screen (no engine here): the start program and tests drive frames through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; } = Host.frameTime;
	public static int frameCount { get; internal set; }
}

public static class Screen {
	public static int width { get; set; } = 1024;
	public static int height { get; set; } = 768;
}

public static class Host {
	public const float frameTime = 1f / 30f;
	public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

	internal sealed class Invocation {
		public MonoBehaviour owner;
		public string name;
		public float due, rate;
	}

	internal static readonly List<GameObject> all = new List<GameObject>();
	internal static readonly List<Invocation> invokes = new List<Invocation>();
	internal static readonly List<Coroutine> routines = new List<Coroutine>();
	internal static readonly List<Object> doomed = new List<Object>();
	static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

	// Every live GameObject, active or not, in creation order.
	public static IEnumerable<GameObject> objects { get { return all.ToArray(); } }

	// One frame: pending Starts, clock, Update, due Invokes, coroutines, LateUpdate, end-of-frame destroys.
	public static void Step() {
		RunPendingStarts();
		Time.frameCount++;
		Time.time = (float)(Time.frameCount * (double)frameTime);
		Time.deltaTime = frameTime;
		foreach (var b in Live()) if (b.started && Runs(b)) Call(b, "Update");
		foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList()) {
			if (!invokes.Contains(i)) continue;
			if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
			if (!Call(i.owner, i.name))
				Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
		}
		foreach (var c in routines.ToArray()) {
			if (c.done) continue;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
			else if (c.Ready) c.Step();
		}
		routines.RemoveAll(c => c.done);
		foreach (var b in Live()) if (b.started && Runs(b)) Call(b, "LateUpdate");
		var dead = doomed.ToArray();
		doomed.Clear();
		foreach (var o in dead) o.Kill();
	}

	// Start of every behaviour that is enabled and active and has not started (and of those their Starts enable).
	public static void RunPendingStarts() {
		for (bool any = true; any; ) {
			any = false;
			foreach (var b in Live())
				if (!b.started && Runs(b)) { any = true; b.started = true; Call(b, "Start"); }
		}
	}

	// Steps frames until that much game time has passed.
	public static void Wait(float seconds) {
		int end = Time.frameCount + (int)Math.Ceiling(seconds / frameTime - 1e-3);
		while (Time.frameCount < end) Step();
	}

	public static void Pause(bool paused) {
		foreach (var g in all.ToArray())
			if (g.activeInHierarchy)
				foreach (var c in g.comps.ToArray()) if (!c.destroyed) Call(c, "OnApplicationPause", paused);
	}

	// Forgets every object (they then compare equal to null), invoke, coroutine, the clock and Random state.
	public static void Reset() {
		foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
		all.Clear();
		invokes.Clear();
		routines.Clear();
		doomed.Clear();
		Time.time = 0f;
		Time.frameCount = 0;
		Time.deltaTime = frameTime;
		Random.Forget();
	}

	static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

	static List<MonoBehaviour> Live() {
		var l = new List<MonoBehaviour>();
		foreach (var g in all.ToArray())
			if (g.activeInHierarchy)
				foreach (var c in g.comps) if (c is MonoBehaviour b && b.enabled) l.Add(b);
		return l;
	}

	internal static void StopRoutines(Predicate<Coroutine> which) {
		foreach (var c in routines) if (which(c)) c.done = true;
	}

	// Calls a MonoBehaviour method (public or not, base classes too) by name; false when there is none.
	// An exception it throws is logged and swallowed, as Unity does.
	internal static bool Call(Component c, string name, params object[] args) {
		if (!(c is MonoBehaviour)) return false;
		var key = (c.GetType(), name, args.Length);
		if (!methods.TryGetValue(key, out var m)) {
			for (var t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			methods[key] = m;
		}
		if (m == null) return false;
		try {
			m.Invoke(c, args);
		} catch (Exception e) {
			Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
		}
		return true;
	}
}

}
