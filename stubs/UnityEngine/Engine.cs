// Stand-in for the Unity player itself: the object registry, the life cycle messages, the frame
// loop and scene loading. Not part of Unity's API: the host (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Plays the part of the Unity player on one thread: static lists hold every live object,
	/// component and coroutine, and each Frame calls scripts' Start and Update by name through
	/// reflection, raises the host's AfterUpdate hook, steps coroutines and only then performs a
	/// scene load asked for during that frame. A scene is made by the builder registered under its
	/// name; while the builder runs, Sync is held back, so Awake and OnEnable come only after the
	/// whole scene exists, for the built components in creation order. Copy rebuilds a hierarchy
	/// and points references inside it at the copies.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Everything the device would show or play is written here.
		/// </summary>
		public static TextWriter Out = Console.Out;

		/// <summary>
		/// Raised each frame after the Updates: the host raises the frame's touches here.
		/// </summary>
		public static event Action AfterUpdate;

		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<Component> builtComponents = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static bool building;
		static string pendingScene;
		static int nextId;
		static int frame;

		public static IEnumerable<GameObject> Objects => objects;

		public static void RegisterScene(string sceneName, Action builder) => scenes[sceneName] = builder;

		public static void AddLayer(int index, string layerName) => LayerMask.names[layerName] = index;

		public static void SetKey(string key, bool down) => Input.SetKey(key, down);

		/// <summary>
		/// Destroys every object and starts the clock, the settings read from PlayerPrefs and the
		/// host's hooks anew; the scenes stay registered.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList())
			{
				DestroyObject(g);
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			loads.Clear();
			Physics2D.touching.Clear();
			Input.keys.Clear();
			AfterUpdate = null;
			pendingScene = null;
			QuitRequested = false;
			frame = 0;
			Time.time = 0;
			Time.levelStart = 0;
			Application.targetFrameRate = -1;
			Application.loadedLevelName = string.Empty;
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Loads a scene now: the host's first scene.
		/// </summary>
		public static void LoadScene(string sceneName) => LoadNow(sceneName);

		internal static void RequestLoad(string sceneName, AsyncOperation op = null)
		{
			pendingScene = sceneName;
			if (op != null)
			{
				loads.Add(op);
			}
		}

		/// <summary>
		/// One frame of 1/targetFrameRate seconds: Starts, physics, Updates, the host's touches,
		/// coroutines, then a scene load asked for during the frame.
		/// </summary>
		public static void Frame()
		{
			// Time goes forward by a fixed step, not by the real clock as in Unity: at the default
			// 60 frames a second each frame adds about 0.0167 s, so Host.Wait(1) runs 60 frames.
			int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			Time.deltaTime = 1f / rate;
			Time.time += Time.deltaTime;
			frame++;

			List<Component> snapshot = components.ToList();
			foreach (MonoBehaviour mb in snapshot.OfType<MonoBehaviour>())
			{
				if (!mb.started && Running(mb))
				{
					mb.started = true;
					Invoke(mb, "Start");
				}
			}
			Physics2D.Step(Time.deltaTime);
			foreach (Component c in snapshot)
			{
				if (!c.destroyed && c.gameObject.activeInHierarchy)
				{
					c.EngineUpdate(Time.deltaTime);
				}
			}
			foreach (MonoBehaviour mb in snapshot.OfType<MonoBehaviour>())
			{
				if (mb.started && Running(mb))
				{
					Invoke(mb, "Update");
				}
			}
			AfterUpdate?.Invoke();
			StepCoroutines();
			if (pendingScene != null)
			{
				string next = pendingScene;
				pendingScene = null;
				LoadNow(next);
			}
		}

		static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

		static void LoadNow(string sceneName)
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList())
			{
				DestroyObject(g);
			}
			Time.levelStart = Time.time;
			Application.loadedLevelName = sceneName;
			if (!scenes.TryGetValue(sceneName, out Action builder))
			{
				Error($"scene {sceneName} is not registered");
				return;
			}
			builtComponents.Clear();
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			foreach (Component c in builtComponents.ToList())
			{
				Sync(c);
			}
			Out.WriteLine("scene " + sceneName);
			foreach (AsyncOperation op in loads)
			{
				op.isDone = true;
			}
			loads.Clear();
		}

		internal static void Register(GameObject g)
		{
			g.id = ++nextId;
			objects.Add(g);
		}

		internal static void Attach(GameObject g, Component c)
		{
			c.owner = g;
			c.id = ++nextId;
			g.components.Add(c);
			components.Add(c);
			if (building)
			{
				builtComponents.Add(c);
			}
		}

		internal static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList())
			{
				foreach (GameObject o in Subtree(child.gameObject))
				{
					yield return o;
				}
			}
		}

		/// <summary>
		/// Brings every component under g to its object's state, in creation order.
		/// </summary>
		internal static void Sync(GameObject g)
		{
			if (building)
			{
				return;
			}
			foreach (Component c in Subtree(g).SelectMany(o => o.components).OrderBy(c => c.id).ToList())
			{
				Sync(c);
			}
		}

		/// <summary>
		/// Awake once, when first active in the hierarchy; then OnEnable, or OnDisable on the way out.
		/// </summary>
		internal static void Sync(Component c)
		{
			if (building || c.destroyed)
			{
				return;
			}
			if (!c.awoken && c.gameObject.activeInHierarchy)
			{
				c.awoken = true;
				Invoke(c, "Awake");
			}
			if (c is Behaviour b && !b.destroyed)
			{
				bool on = b.awoken && b.enabled && b.gameObject.activeInHierarchy;
				if (on && !b.enableCalled)
				{
					b.enableCalled = true;
					Invoke(b, "OnEnable");
				}
				else if (!on && b.enableCalled)
				{
					b.enableCalled = false;
					Invoke(b, "OnDisable");
				}
			}
		}

		internal static void DestroyObject(GameObject g)
		{
			if (g.destroyed)
			{
				return;
			}
			List<GameObject> tree = Subtree(g).ToList();
			foreach (Behaviour b in tree.SelectMany(o => o.components).OfType<Behaviour>().ToList())
			{
				if (b.enableCalled)
				{
					b.enableCalled = false;
					Invoke(b, "OnDisable");
				}
			}
			g.transform.parent?.children.Remove(g.transform);
			foreach (GameObject o in tree)
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed || c is Transform)
			{
				return;
			}
			if (c is Behaviour b && b.enableCalled)
			{
				b.enableCalled = false;
				Invoke(b, "OnDisable");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			components.Remove(c);
		}

		/// <summary>
		/// Calls the named method, public or private, on every script of the object that has it.
		/// </summary>
		internal static bool Send(GameObject g, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in g.components.ToList())
			{
				received |= Invoke(c, methodName, value);
			}
			return received;
		}

		static MethodInfo FindMethod(Type type, string methodName)
		{
			if (methods.TryGetValue((type, methodName), out MethodInfo found))
			{
				return found;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				if (found != null)
				{
					break;
				}
			}
			methods[(type, methodName)] = found;
			return found;
		}

		/// <summary>
		/// An exception in a script is printed and the frame goes on, as in Unity.
		/// </summary>
		static bool Invoke(Component c, string methodName, object value = null)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed)
			{
				return false;
			}
			MethodInfo m = FindMethod(c.GetType(), methodName);
			if (m == null)
			{
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				if (m.Invoke(c, args) is IEnumerator routine)
				{
					StartCoroutine(mb, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				Error($"exception in {c.GetType().Name}.{methodName}: {inner.GetType().Name}: {inner.Message}");
			}
			return true;
		}

		internal static void Error(string message) => Out.WriteLine("error: " + message);

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine, startFrame = frame };
			if (Step(co))
			{
				coroutines.Add(co);
			}
			return co;
		}

		static bool Step(Coroutine co)
		{
			try
			{
				return co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Error($"exception in coroutine of {co.owner.GetType().Name}: {e.GetType().Name}: {e.Message}");
				return false;
			}
		}

		/// <summary>
		/// Every yield waits one frame; a routine stops with its object.
		/// </summary>
		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.startFrame == frame)
				{
					continue;
				}
				// The value a routine yields is never read, so unlike Unity, where WaitForSeconds
				// waits for its seconds, every yield here, WaitForSeconds included, waits just one
				// frame.
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !Step(co))
				{
					coroutines.Remove(co);
				}
			}
		}

		/// <summary>
		/// A copy of the original's hierarchy at the root: public and [SerializeField] fields are
		/// copied, arrays too, and references inside the hierarchy point at the copies.
		/// </summary>
		internal static T Copy<T>(T original) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPos = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			Sync(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.SetActiveWithoutSync(source.activeSelf);
			map[source] = g;
			map[source.transform] = g.transform;
			Transform t = g.transform, st = source.transform;
			t.localPos = st.localPos;
			t.localScl = st.localScl;
			t.localEuler = st.localEuler;
			if (parent != null)
			{
				t.SetParentWithoutSync(parent);
			}
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(g, copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				CopyTree(child.gameObject, t, map);
			}
			return g;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						yield return f;
					}
				}
			}
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object copy) ? copy : o;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Unity's inspector never leaves a serialized string or array null.
		/// </summary>
		internal static void ApplySerializedDefaults(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null)
				{
					continue;
				}
				if (f.FieldType == typeof(string))
				{
					f.SetValue(c, string.Empty);
				}
				else if (f.FieldType.IsArray)
				{
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			}
		}
	}
}
