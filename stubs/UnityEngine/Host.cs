// Stand-in for the Unity engine: the host that runs frames, and the time, input, prefs and
// application services that the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	/// Not Unity's: what the host program (tests, the example) calls to run the scripts.
	public static class Host {
		internal class Invocation { public MonoBehaviour script; public string method; public double due; public float rate; }
		internal class Routine { public MonoBehaviour script; public IEnumerator body; public double wakeTime; public int frame; }
		public struct DrawnTexture { public Rect position; public Texture image; public Matrix4x4 matrix; public Color color; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string levelToLoad;
		static int frameCount;
		const float fixedStep = 0.02f;

		public static List<DrawnTexture> drawn = new List<DrawnTexture>();
		public static string openedURL;

		public static void Frame(float deltaTime) {
			ApplyDestroys();
			frameCount++;
			// Real time grows by the deltaTime the host passes, and timeScale does not touch it.
			// Unity's realtimeSinceStartup follows the wall clock instead.
			Time.real += deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Input.NextFrame();
			StartNew();
			// Fixed steps catch up to scaled time with no cap: a 1-second frame runs 50 steps.
			// Unity limits the time a frame can cover by Time.maximumDeltaTime.
			while (Time.fixedNow + fixedStep <= Time.now + 1e-6) {
				Time.fixedNow += fixedStep;
				foreach (MonoBehaviour s in Scripts(true))
					Call(s, "FixedUpdate", null);
				// Bodies move by their velocity alone. Unlike Unity, no gravity, drag or contact
				// response is applied here.
				foreach (GameObject o in objects.ToArray())
					foreach (Rigidbody2D body in o.GetComponents<Rigidbody2D>())
						if (!body.isKinematic && o.activeInHierarchy)
							o.transform.position += (Vector3)(body.velocity * fixedStep);
			}
			// Besides Start, FixedUpdate and Update, this loop sends no per-frame message. Unity
			// would also send LateUpdate after the coroutines, and OnGUI.
			foreach (MonoBehaviour s in Scripts(true))
				Call(s, "Update", null);
			RunInvokes();
			foreach (Routine r in routines.ToArray())
				if (r.frame < frameCount && r.wakeTime <= Time.now && routines.Contains(r))
					Step(r);
			// Scripts made or enabled during this frame start before its destroys, as in the engine.
			StartNew();
			ApplyDestroys();
			// A load only renames the scene and destroys every root object not marked kept, at the
			// end of the frame. Unlike Unity, no objects of the named scene are created, and any
			// name is accepted.
			if (levelToLoad != null) {
				foreach (GameObject o in objects.ToArray())
					if (!o.kept && (object)o.transform.parent == null)
						Destroy(o, true);
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
			}
		}

		static void StartNew() {
			for (bool more = true; more; ) {
				more = false;
				foreach (MonoBehaviour s in Scripts(false))
					if (!s.started && Runs(s)) {
						s.started = more = true;
						Call(s, "Start", null);
					}
			}
		}

		public static void Reset() {
			foreach (GameObject o in objects) {
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			toDestroy.Clear();
			invokes.Clear();
			routines.Clear();
			drawn.Clear();
			levelToLoad = null;
			openedURL = null;
			Application.loadedLevelName = "";
			Time.now = Time.real = Time.fixedNow = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			PlayerPrefs.values.Clear();
			PlayerPrefs.saved.Clear();
			Screen.SetResolution(960, 544, true);
			GUI.matrix = Matrix4x4.identity;
			GUI.color = GUI.contentColor = Color.white;
			Physics2D.ignored.Clear();
			UnityEngine.PSM.Services.InAppPurchaseStore.Reset();
		}

		// Takes an object out of the scene as an asset: it is never woken, and Instantiate copies it.
		public static GameObject Prefab(GameObject go) {
			objects.RemoveAll(o => IsUnder(o.transform, go.transform));
			go.asset = true;
			go.activeSelf = true;
			return go;
		}

		public static void SetKey(KeyCode key, bool down) { Input.Set(Input.keysNext, key, down); }
		public static void SetButton(string buttonName, bool down) { Input.Set(Input.buttonsNext, buttonName, down); }
		public static void SetMouseButton(int button, bool down) { Input.Set(Input.mouseNext, button, down); }
		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
		public static void SetTouchCount(int count) { Input.touchCount = count; }

		// What the last PlayerPrefs.Save wrote for the key, or null.
		public static object SavedPref(string key) {
			object value;
			return PlayerPrefs.saved.TryGetValue(key, out value) ? value : null;
		}

		static bool IsUnder(Transform t, Transform root) {
			for (; (object)t != null; t = t.parent)
				if (t == root)
					return true;
			return false;
		}

		static bool Runs(MonoBehaviour s) { return s.awoken && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Scripts(bool startedOnly) {
			var list = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour && (!startedOnly || ((MonoBehaviour)c).started))
						list.Add((MonoBehaviour)c);
			return startedOnly ? list.FindAll(Runs) : list;
		}

		internal static void Wake(MonoBehaviour s) {
			s.awoken = true;
			Call(s, "Awake", null);
			if (s.enabled && !s.destroyed)
				Call(s, "OnEnable", null);
		}

		// Wakes or enables, or disables, every script whose object's activeInHierarchy changed.
		internal static void Activate(GameObject go, bool active) {
			foreach (Component c in go.components.ToArray()) {
				var s = c as MonoBehaviour;
				if ((object)s == null)
					continue;
				if (active && !s.awoken)
					Wake(s);
				else if (s.awoken && s.enabled)
					Call(s, active ? "OnEnable" : "OnDisable", null);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject, active);
		}

		internal static object Call(MonoBehaviour s, string name, object argument) {
			MethodInfo m;
			string key = s.GetType().FullName + "." + name;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = s.GetType(); t != null && m == null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
							m = candidate;
				methods[key] = m;
			}
			if (m == null)
				return null;
			try {
				return m.Invoke(s, m.GetParameters().Length == 1 ? new object[] { argument } : null);
			}
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static void AddInvoke(MonoBehaviour s, string method, float time, float rate) {
			invokes.Add(new Invocation { script = s, method = method, due = Time.now + time, rate = rate });
		}

		static void RunInvokes() {
			while (true) {
				Invocation next = null;
				foreach (Invocation i in invokes)
					if (i.due <= Time.now + 1e-6 && (next == null || i.due < next.due))
						next = i;
				if (next == null)
					return;
				if (next.script.destroyed || next.rate < 0)
					invokes.Remove(next);
				else
					next.due += Math.Max(next.rate, fixedStep);
				if (!next.script.destroyed)
					Call(next.script, next.method, null);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour s, IEnumerator body) {
			var r = new Routine { script = s, body = body };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine r) {
			if (r.script.destroyed || !r.script.gameObject.activeInHierarchy || !r.body.MoveNext()) {
				routines.Remove(r);
				return;
			}
			r.frame = frameCount;
			var wait = r.body.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds resumes the routine on the next frame.
			// In Unity a yielded Coroutine makes the caller wait until that routine has finished.
			r.wakeTime = wait == null ? 0 : Time.now + wait.seconds;
		}

		static void ApplyDestroys() {
			while (toDestroy.Count > 0) {
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (!o.destroyed)
					Destroy(o, o is GameObject && ((GameObject)o).activeInHierarchy);
			}
		}

		static void Destroy(Object o, bool active) {
			var go = o as GameObject;
			if ((object)go == null) {
				var c = (Component)o;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) {
					if (((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
						Call((MonoBehaviour)c, "OnDisable", null);
					Call((MonoBehaviour)c, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Destroy(child.gameObject, active && child.gameObject.activeSelf);
			foreach (Component c in go.components.ToArray()) {
				var s = c as MonoBehaviour;
				if ((object)s != null && s.awoken) {
					if (active && s.enabled)
						Call(s, "OnDisable", null);
					Call(s, "OnDestroy", null);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.Attach(null);
			objects.Remove(go);
		}
	}

	public static class Time {
		internal static double now, real, fixedNow;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get { return (float)real; } }
	}

	public enum KeyCode {
		None, Backspace, Return, Space, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3,
		JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton11
	}

	// Input is the state the host set before the frame; Down and Up hold for that one frame.
	public static class Input {
		internal static HashSet<object> keysNext = new HashSet<object>(), buttonsNext = new HashSet<object>(), mouseNext = new HashSet<object>();
		static HashSet<object> keys = new HashSet<object>(), keysBefore = new HashSet<object>();
		static HashSet<object> buttons = new HashSet<object>(), buttonsBefore = new HashSet<object>();
		static HashSet<object> mouse = new HashSet<object>(), mouseBefore = new HashSet<object>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get; internal set; }
		public static bool anyKey { get { return keys.Count + buttons.Count + mouse.Count > 0; } }

		internal static void Set(HashSet<object> next, object what, bool down) {
			if (down)
				next.Add(what);
			else
				next.Remove(what);
		}

		internal static void NextFrame() {
			Shift(keys, keysBefore, keysNext);
			Shift(buttons, buttonsBefore, buttonsNext);
			Shift(mouse, mouseBefore, mouseNext);
		}

		static void Shift(HashSet<object> now, HashSet<object> before, HashSet<object> next) {
			before.Clear();
			before.UnionWith(now);
			now.Clear();
			now.UnionWith(next);
		}

		internal static void Clear() {
			foreach (var set in new[] { keysNext, keys, keysBefore, buttonsNext, buttons, buttonsBefore, mouseNext, mouse, mouseBefore })
				set.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			touchCount = 0;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && keysBefore.Contains(key); }
		public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !buttonsBefore.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !buttons.Contains(buttonName) && buttonsBefore.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return mouse.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return mouse.Contains(button) && !mouseBefore.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !mouse.Contains(button) && mouseBefore.Contains(button); }

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, object> values = new Dictionary<string, object>(), saved = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) {
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }

		// Nothing is written to disk here; the saved copy is kept in memory for the host to read.
		public static void Save() {
			saved = new Dictionary<string, object>(values);
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Host.levelToLoad = name; }

		// There is no browser here: the address is printed and kept.
		public static void OpenURL(string url) {
			Console.WriteLine(url);
			Host.openedURL = url;
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 544;

		/// <summary>
		/// The fullscreen argument is ignored in this stub.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
	}
}
