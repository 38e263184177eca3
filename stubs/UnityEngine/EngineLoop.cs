// Stand-in for the Unity engine's player loop: lifecycle calls, frames, coroutines, invokes and destroys, driven by the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class Scheduled { public MonoBehaviour owner; public string method; public double due, repeat; }

		static readonly List<Component> all = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Scheduled> invokes = new List<Scheduled>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> hooks = new Dictionary<(Type, string), MethodInfo>();
		internal static int webRequestsInFlight;
		// Game time counts whole frames, so waits and invokes fall due on the same frame every run.
		static long ticks;
		internal static double now { get { return ticks * (double)Time.deltaTime; } }
		const double Slack = 1e-6;

		/// <summary>Forgets every object and pending call, for a fresh start.</summary>
		public static void Reset()
		{
			// Components are only flagged as destroyed, so none of them gets OnDisable or
			// OnDestroy, as Unity's Destroy would give them.
			foreach (Component c in all)
				c.destroyed = c.gameObject.destroyed = true;
			all.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			ticks = 0;
		}

		/// <summary>Marks a tree as a prefab asset: its components get no lifecycle calls, its clones do.</summary>
		public static GameObject AsPrefab(GameObject go)
		{
			go.isAsset = true;
			return go;
		}

		internal static void Register(Component c)
		{
			all.Add(c);
			if (c is Transform)
				return;
			if (!IsAsset(c.gameObject) && c.gameObject.activeInHierarchy) {
				c.awoken = true;
				CallHook(c, "Awake");
				if (c is Behaviour b && b.enabled && !c.destroyed)
					CallHook(c, "OnEnable");
			}
		}

		static bool IsAsset(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.gameObject.isAsset)
					return true;
			return false;
		}

		/// <summary>Runs Awake, OnEnable and OnDisable for the objects of a tree whose activeInHierarchy changed.</summary>
		internal static void Activate(GameObject go)
		{
			if (IsAsset(go))
				return;
			bool active = go.activeInHierarchy;
			if (active != go.wasActive) {
				go.wasActive = active;
				foreach (Component c in go.components.ToArray()) {
					if (c is Transform || c.destroyed)
						continue;
					if (active && !c.awoken) {
						c.awoken = true;
						CallHook(c, "Awake");
					}
					if (c is Behaviour b && b.enabled && c.awoken && go.activeInHierarchy == active)
						CallHook(c, active ? "OnEnable" : "OnDisable");
				}
				if (!active)
					coroutines.RemoveAll(r => r.owner.gameObject == go);
			}
			foreach (Transform child in go.transform.children.ToArray())
				Activate(child.gameObject);
		}

		internal static void CallHook(Component c, string name)
		{
			Type type = c.GetType();
			if (!hooks.TryGetValue((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				hooks[(type, name)] = m;
			}
			if (m == null)
				return;
			try {
				object result = m.Invoke(c, null);
				if (result is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (obj && !toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyNow(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
			} else if (obj is Component c) {
				if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy)
					CallHook(c, "OnDisable");
				if (c.awoken)
					CallHook(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				all.Remove(c);
				coroutines.RemoveAll(r => r.owner == c);
				invokes.RemoveAll(s => s.owner == c);
			} else {
				obj.destroyed = true;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && (which == null || which == co || co.stack.Contains(which as IEnumerator))) {
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static bool Ready(object waitingFor)
		{
			switch (waitingFor) {
			case WaitForSeconds w: return now + Slack >= w.until;
			case WWW www: return www.isDone;
			case Coroutine c: return c.done;
			// Any other yield resumes on the next RunFrame, so WaitForEndOfFrame waits one frame
			// longer than in Unity, which resumes it at the end of the current frame.
			default: return true;
			}
		}

		/// <summary>Runs the coroutine until it yields something that is not ready yet.</summary>
		static void Step(Coroutine co)
		{
			while (!co.done) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					more = false;
					co.stack.Clear();
				}
				if (!more) {
					if (co.stack.Count > 0)
						co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					co.stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds w)
					w.until = now + w.seconds;
				co.waitingFor = y;
				return;
			}
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Scheduled { owner = owner, method = method, due = now + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(s => s.owner == owner && (method == null || s.method == method));
		}

		static bool Live(Component c) { return c && !IsAsset(c.gameObject) && c.gameObject.activeInHierarchy; }

		static bool DueNow {
			get {
				if (toDestroy.Count > 0 || invokes.Exists(s => s.due <= now + Slack))
					return true;
				if (all.Exists(c => !c.started && c is MonoBehaviour m && m.enabled && Live(c)))
					return true;
				// A coroutine whose wait is not over yet does not count as due, so RunUntilIdle
				// returns while it waits, where Unity would keep running frames; Advance is what
				// lets that game time pass.
				return coroutines.Exists(co => !(co.waitingFor is WaitForSeconds) && !(co.waitingFor is WWW) && !(co.waitingFor is Coroutine) || Ready(co.waitingFor));
			}
		}

		/// <summary>One frame: Starts, Updates, due coroutines and invokes, then pending destroys.</summary>
		public static void RunFrame()
		{
			foreach (Component c in all.ToArray())
				if (!c.started && c is MonoBehaviour m && m.enabled && Live(c)) {
					c.started = true;
					CallHook(c, "Start");
				}
			foreach (Component c in all.ToArray())
				if (c.started && c is MonoBehaviour m && m.enabled && Live(c))
					CallHook(c, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Ready(co.waitingFor)) {
					co.waitingFor = null;
					Step(co);
				}
			coroutines.RemoveAll(co => co.done);
			foreach (Scheduled s in invokes.ToArray())
				if (s.due <= now + Slack && invokes.Contains(s)) {
					if (s.repeat > 0)
						s.due += s.repeat;
					else
						invokes.Remove(s);
					if (s.owner) {
						try {
							GameObject.Call(s.owner, s.method, null);
						} catch (Exception e) {
							Debug.LogException(e);
						}
					}
				}
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
			ticks++;
		}

		/// <summary>Runs frames until nothing is due and no web request is on its way.</summary>
		public static void RunUntilIdle(int maxFrames = 2000)
		{
			// Stops after maxFrames frames or 20 seconds of real time, even if work is still due.
			DateTime giveUp = DateTime.Now.AddSeconds(20);
			for (int i = 0; i < maxFrames && DateTime.Now < giveUp; ) {
				if (DueNow) {
					RunFrame();
					i++;
				} else if (webRequestsInFlight > 0) {
					Thread.Sleep(2);
				} else {
					return;
				}
			}
		}

		/// <summary>Lets the given seconds of game time pass, frame by frame.</summary>
		public static void Advance(float seconds)
		{
			long end = ticks + (long)Math.Round(seconds / Time.deltaTime);
			while (ticks < end) {
				RunFrame();
				RunUntilIdle();
			}
		}
	}
}
