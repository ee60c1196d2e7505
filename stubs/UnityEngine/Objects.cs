// Stand-in for the Unity engine (not Unity's code): objects, components and the scene they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		internal virtual bool Gone { get { return destroyed; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.Gone, bNull = (object)b == null || b.Gone;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The copy's Awake waits for the next Frame here, while Unity calls it during Instantiate.
		/// This stub also copies every field, where Unity copies only serialized ones.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(pair.Key);
						if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
						f.SetValue(pair.Value, v);
					}
				}
			}
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
			map[o] = c;
			map[o.transform] = c.transform;
			c.transform.position = o.transform.position;
			c.transform.rotation = o.transform.rotation;
			c.transform.parent = parent;
			foreach (var comp in o.components.Where(k => !(k is Transform)).ToList()) map[comp] = c.AddComponent(comp.GetType());
			foreach (var child in o.transform.children.ToList()) Copy(child.gameObject, c.transform, map);
			return c;
		}

		/// <summary>
		/// Removal is immediate here; Unity destroys at the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.transform.parent = null;
				Engine.Remove(go);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.order = Engine.nextOrder++;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// Only the flag is set here; Unity also calls OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>
		/// A message that no component answers does nothing here; Unity logs an error by default.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (var c in components.ToList()) {
				var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null) Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal int order;
		internal bool awake, started;

		internal override bool Gone { get { return destroyed || gameObject.destroyed; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		/// <summary>
		/// Inactive children are included here, while Unity skips them by default.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			var found = new List<T>(gameObject.components.OfType<T>());
			foreach (var child in transform.children) found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Transform parent {
			get { return _parent; }
			set {
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition;
	}
}
