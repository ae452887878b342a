// Stand-in for the Unity engine: objects, components, the hierarchy and the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) {
			if (!IsNull(obj) && !Host.toDestroy.Contains(obj))
				Host.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			// The flag is set even when the object has a parent; Unity's DontDestroyOnLoad only
			// acts on root GameObjects.
			go.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			// The argument is cast to GameObject, so passing a component throws
			// InvalidCastException here. Unity instead clones the component's whole GameObject and
			// returns the copied component.
			GameObject clone = CloneTree((GameObject)original, null, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (clone.activeInHierarchy)
				Host.Activate(clone, true);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			// The copy keeps the source's name, while Unity appends (Clone) to the root copy's
			// name.
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if ((object)parent != null)
				go.transform.Attach(parent);
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Scripts keep their public fields, as the editor serialises them; the engine's own
		// components keep all of their state. References into the copied hierarchy follow the copy.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || f.IsPublic)
						f.SetValue(to, MapValue(f.GetValue(from), map));
			if (from is Behaviour)
				((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
		}

		static object MapValue(object value, Dictionary<object, object> map) {
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
				return mapped;
			var array = value as Array;
			if (array != null && !array.GetType().GetElementType().IsValueType) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			// Value-type arrays and lists come back as the same object, so the clone shares them
			// with the original; Unity gives the clone its own serialised copy.
			return value;
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider2D collider2D { get { return go.collider2D; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public bool CompareTag(string tag) { return go.tag == tag; }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				var script = this as MonoBehaviour;
				if ((object)script != null && script.awoken && !destroyed && go.activeInHierarchy)
					Host.Call(script, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.script == this && i.method == methodName); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.script == this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Host.Call(this, methodName, null)); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept, asset;
		bool active = true;
		Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			ownTransform = (Transform)Attach(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool activeSelf { get { return active; } internal set { active = value; } }
		public bool activeInHierarchy { get { return active && !asset && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal Component Attach(Component c) {
			c.go = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = (T)Attach(new T());
			if (activeInHierarchy && c is MonoBehaviour)
				Host.Wake((MonoBehaviour)(object)c);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!destroyed && was != activeInHierarchy)
				Host.Activate(this, value);
		}

		// Calls the named method, private or not, on each script of this object.
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Host.Call((MonoBehaviour)c, methodName, value);
		}

		/// <summary>
		/// Matches a whole name only; Unity's Find also takes a path through the hierarchy
		/// separated by '/'.
		/// </summary>
		public static GameObject Find(string name) { return Host.objects.Find(o => o.name == name && o.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Host.objects.Find(o => o.tag == tag && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray(); }
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 lossyScale { get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return (object)parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = (object)parentTransform == null ? value : Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale); }
		}

		public Quaternion rotation {
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// Re-parenting keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				localScale = (object)value == null ? s : Divide(s, value.lossyScale);
			}
		}

		internal void Attach(Transform newParent) {
			if ((object)parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if ((object)newParent != null)
				newParent.children.Add(this);
		}

		static Vector3 Divide(Vector3 v, Vector3 s) {
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name) { return children.Find(c => c.name == name); }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
