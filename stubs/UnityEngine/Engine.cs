// Stand-in for the Unity engine (not Unity's code): the engine's loop, which Unity does not expose.
// The host builds a scene as the editor would have saved it, then calls Frame with a time step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static int nextOrder;
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float wait; }
		static List<Routine> routines = new List<Routine>();

		/// <summary>Runs one frame: Awake, Start, FixedUpdate, Update, coroutines, OnGUI, then a pending scene load.</summary>
		public static void Frame(float step) {
			Time.unscaledDeltaTime = step;
			Time.deltaTime = step * Time.timeScale;
			foreach (var c in Live()) {
				if (!c.awake && c.gameObject.activeInHierarchy) {
					c.awake = true;
					Call(c, "Awake");
				}
			}
			foreach (var c in Live()) {
				if (c.awake && !c.started && Runs(c)) {
					c.started = true;
					Call(c, "Start");
				}
			}
			Each("FixedUpdate");
			Each("Update");
			foreach (var r in routines.ToList()) {
				if (r.owner == null) { routines.Remove(r); continue; }
				r.wait -= Time.deltaTime;
				if (r.wait <= 0) Step(r);
			}
			Each("OnGUI");
			GUI.clicked = null;
			if (Application.requestedScene != null) {
				foreach (var o in objects.Where(o => !o.kept && o.transform.parent == null).ToList()) Remove(o);
			}
		}

		/// <summary>Takes an object and its children out of the scene, as a prefab asset that Instantiate copies.</summary>
		public static void Asset(GameObject prefab) {
			objects.Remove(prefab);
			foreach (var child in prefab.transform.children) Asset(child.gameObject);
		}

		/// <summary>Empties the scene, as the host does before it builds one.</summary>
		public static void Reset() {
			objects.Clear();
			routines.Clear();
			Application.requestedScene = null;
			Time.timeScale = 1;
		}

		internal static void Remove(GameObject o) {
			o.destroyed = true;
			objects.Remove(o);
			foreach (var child in o.transform.children) Remove(child.gameObject);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r) {
			if (!r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			var w = r.body.Current as WaitForSeconds;
			r.wait = w != null ? w.seconds : 0;
		}

		static List<Component> Live() {
			return objects.SelectMany(o => o.components).OrderBy(c => c.order).ToList();
		}

		static bool Runs(Component c) {
			return !c.Gone && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		static void Each(string method) {
			foreach (var c in Live()) {
				if (c.started && Runs(c)) Call(c, method);
			}
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static void Call(Component c, string name) {
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m)) {
				m = methods[key] = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			if (m != null) Invoke(c, m, null);
		}

		internal static void Invoke(object target, MethodInfo m, object[] args) {
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
