// Stands in for the engine's player loop: frames driven from outside, messages, coroutines, invokes, destroy, copies and placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class StandIn
	{
		internal sealed class Invocation
		{
			public MonoBehaviour m_owner;
			public string m_name;
			public float m_at, m_rate;
			public bool m_cancelled;
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const float FixedStep = 0.02f;

		internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly object Skip = new object();
		internal static int s_frame;
		static float s_fixedTime;
		static bool s_inStep;
		static string s_pendingScene;

		// set by the Host: builds a scene's root objects when SceneManager.LoadScene runs
		public static Action<string> SceneLoader;
		public static int ExceptionCount { get; internal set; }
		public static bool QuitRequested { get; internal set; }

		// one frame: Start, FixedUpdate, Update, coroutines, invokes, LateUpdate, end-of-frame coroutines, destroys
		public static void Step(float deltaTime)
		{
			s_inStep = true;
			try
			{
				s_frame++;
				Time.unscaledDeltaTime = deltaTime;
				Time.unscaledTime += deltaTime;
				// Time.deltaTime takes the whole scaled frame time here, however long the frame
				// is; Unity caps Time.deltaTime at Time.maximumDeltaTime, a third of a second by
				// default.
				Time.deltaTime = deltaTime * Time.timeScale;
				Time.time += Time.deltaTime;
				for (int pass = 0; pass < 10 && StartNew(); pass++) { }
				// FixedUpdate runs here with Time.deltaTime still holding the frame's value; in
				// Unity, Time.deltaTime read inside FixedUpdate returns Time.fixedDeltaTime.
				for (s_fixedTime = Math.Min(s_fixedTime + Time.deltaTime, 1f / 3f); s_fixedTime >= FixedStep; s_fixedTime -= FixedStep)
					Each("FixedUpdate");
				Each("Update");
				RunCoroutines(false);
				RunInvokes();
				Each("LateUpdate");
				RunCoroutines(true);
				while (s_destroyQueue.Count > 0)
				{
					Object[] queue = s_destroyQueue.ToArray();
					s_destroyQueue.Clear();
					foreach (Object obj in queue)
						DestroyNow(obj);
				}
			}
			finally
			{
				s_inStep = false;
			}
			if (s_pendingScene != null)
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(scene);
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		// steps frames of frameTime until that many seconds passed (or the game asked to quit)
		public static void Run(float seconds, float frameTime = 1f / 30f)
		{
			for (int i = (int)Math.Ceiling(seconds / frameTime - 1e-4); i > 0 && !QuitRequested; i--)
				Step(frameTime);
		}

		// for tests: every scene object destroyed at once (with what their OnDisable/OnDestroy make meanwhile),
		// timers cleared, PlayerPrefs reloaded, Time at 0; loaded prefabs are assets and stay, as in the engine
		public static void Reset()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				GameObject[] roots = s_gameObjects.FindAll(go => !go.m_destroyed && go.transform.m_parent is null && !go.m_prefab).ToArray();
				if (roots.Length == 0)
					break;
				foreach (GameObject go in roots)
					DestroyNow(go);
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_pendingScene = null;
			s_frame = 0;
			s_fixedTime = 0f;
			Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			ExceptionCount = 0;
			QuitRequested = false;
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Only OnApplicationQuit is sent and the prefs saved; no OnDisable or OnDestroy follows,
		/// unlike Unity, which goes on to disable and destroy every object as the application
		/// closes.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// OnApplicationPause(paused) to every live MonoBehaviour, as when the app goes to or comes from the background
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnApplicationPause", 1, paused);
		}

		// an active blank GameObject carrying that component, its serialized fields given placeholders before Awake
		public static GameObject CreateWithComponent(Type type, string name)
		{
			var go = new GameObject(name);
			go.m_activeSelf = false;
			Fill(go.AddComponent(type), new List<Type>());
			go.SetActive(true);
			return go;
		}

		internal static GameObject CreatePrefab(Type type, string name)
		{
			var go = new GameObject(name) { m_prefab = true };
			Fill(go.AddComponent(type), new List<Type>());
			return go;
		}

		internal static void LoadScene(string name)
		{
			if (s_inStep)
			{
				s_pendingScene = name;
				return;
			}
			Console.WriteLine("[Scene] Load " + name);
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent is null && !go.m_prefab && !go.m_dontDestroy)
					DestroyNow(go);
			SceneLoader?.Invoke(name);
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (s_methods.TryGetValue((type, name, argc), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && n <= argc && (found == null || n > found.GetParameters().Length))
						found = m;
				}
			return s_methods[(type, name, argc)] = found;
		}

		// calls the method by name (public or not, in the class or a base); false when there is none
		internal static bool Call(MonoBehaviour mb, string name, int argc = 0, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, argc);
			if (m == null)
				return false;
			Invoke(mb, m, arg);
			return true;
		}

		internal static object CallFor(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			return m == null ? null : Invoke(mb, m, arg);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static bool Send(GameObject go, string name, object arg, bool children)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed)
						received |= Call(mb, name, 1, arg);
			if (children)
				foreach (Transform child in go.transform.m_children.ToArray())
					received |= Send(child.gameObject, name, arg, true);
			return received;
		}

		static bool StartNew()
		{
			bool any = false;
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_onEnabled && !mb.m_started && !mb.m_destroyed)
				{
					mb.m_started = any = true;
					MethodInfo start = FindMethod(mb.GetType(), "Start", 0);
					if (start != null && Invoke(mb, start, null) is IEnumerator routine)
						StartCoroutine(mb, routine, null);	// an IEnumerator Start runs as a coroutine
				}
			return any;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_onEnabled && mb.m_started && !mb.m_destroyed)
					Call(mb, message);
		}

		// ---- life cycle ----

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				s_behaviours.Add(mb);
				if (c.gameObject.activeInHierarchy)
					Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			SyncEnabled(mb);
		}

		// OnEnable/OnDisable when "awake, enabled and active" changes
		internal static void SyncEnabled(MonoBehaviour mb)
		{
			bool on = mb.m_awoken && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy;
			if (on == mb.m_onEnabled)
				return;
			mb.m_onEnabled = on;
			Call(mb, on ? "OnEnable" : "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now != was)
				Propagate(go, now);
		}

		static void Propagate(GameObject go, bool active)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.activeInHierarchy != active)
					return;
				if (c is MonoBehaviour mb && !mb.m_destroyed)
				{
					if (active)
						Wake(mb);
					else
					{
						SyncEnabled(mb);
						StopCoroutines(mb, null);
					}
				}
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf)
					Propagate(child.gameObject, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_destroyed)
				return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour mb && mb.m_onEnabled)
						{
							mb.m_onEnabled = false;
							Call(mb, "OnDisable");
						}
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components.ToArray())
						Gone(c);
					g.m_destroyed = true;
				}
				go.transform.m_parent?.m_children.Remove(go.transform);
				s_gameObjects.RemoveAll(g => g.m_destroyed);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				Gone(c);
				c.gameObject.m_components.Remove(c);
			}
			else
				obj.m_destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.m_children)
				Collect(child.gameObject, all);
		}

		static void Gone(Component c)
		{
			if (c is MonoBehaviour mb && !mb.m_destroyed)
			{
				if (mb.m_onEnabled)
				{
					mb.m_onEnabled = false;
					Call(mb, "OnDisable");
				}
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
				if (mb.m_awoken)
					Call(mb, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			s_coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			co.m_wait = null;
			co.m_frame = s_frame;
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.m_done)
			{
				co.m_done = true;
				return;
			}
			object wait = co.m_routine.Current;
			if (wait is IEnumerator nested)
				wait = StartCoroutine(co.m_owner, nested, null);
			if (wait is WaitForSeconds seconds)
				co.m_resumeAt = Time.time + seconds.m_seconds;
			co.m_wait = wait;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object wait = co.m_wait;
			if (wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (wait is Coroutine other)
				return other.m_done;
			if (co.m_frame >= s_frame)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= co.m_resumeAt;
			if (wait is WWW www)
				return www.isDone;
			// Any other yielded value resumes after the next frame's Update, a WaitForFixedUpdate
			// included if one is yielded, whereas Unity resumes WaitForFixedUpdate right after the
			// physics step.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && Ready(co, endOfFrame))
					Resume(co);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines)
				if (ReferenceEquals(co.m_owner, owner) && (match == null || match(co)))
					co.m_done = true;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_invokes.ToArray())
			{
				if (inv.m_cancelled || Time.time < inv.m_at)
					continue;
				if (inv.m_rate > 0f)
					inv.m_at += inv.m_rate;
				else
					inv.m_cancelled = true;
				if (!inv.m_owner.m_destroyed && !Call(inv.m_owner, inv.m_name))
					Debug.LogError("Trying to Invoke method: " + inv.m_owner.GetType().Name + "." + inv.m_name + " couldn't be called.");
			}
			s_invokes.RemoveAll(i => i.m_cancelled || i.m_owner.m_destroyed);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			foreach (Invocation inv in s_invokes)
				if (ReferenceEquals(inv.m_owner, owner) && (name == null || inv.m_name == name))
					inv.m_cancelled = true;
		}

		// ---- Instantiate: a deep copy of the hierarchy ----

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			if (position.HasValue)
			{
				root.transform.localPosition = position.Value;
				root.transform.localRotation = rotation;
			}
			root.m_activeSelf = src.m_activeSelf;
			ActiveChanged(root, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			go.m_activeSelf = !(parent is null) && src.m_activeSelf;	// the copy's root wakes once it is complete
			Transform t = go.transform, from = src.transform;
			t.localPosition = from.localPosition;
			t.localRotation = from.localRotation;
			t.localScale = from.localScale;
			t.m_parent = parent;
			parent?.m_children.Add(t);
			map[src] = go;
			map[from] = t;
			foreach (Component c in src.m_components)
				if (!(c is Transform) && !c.m_destroyed)
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.m_gameObject = go;
					go.m_components.Add(copy);
					if (copy is MonoBehaviour mb)
						s_behaviours.Add(mb);
					map[c] = copy;
				}
			foreach (Transform child in from.m_children)
				if (!child.gameObject.m_destroyed)
					CloneTree(child.gameObject, t, map);
			return go;
		}

		// Unity copies the serialized fields of scripts, and all state of its own components
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b)
				((Behaviour)dst).m_enabled = b.m_enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Declared))
					if (engine ? !f.IsInitOnly : IsSerialized(f))
					{
						object value = Copy(f.GetValue(src), map, 0, engine);
						if (value != Skip)
							f.SetValue(dst, value);
					}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth, bool shallow)
		{
			// A null reference is copied as null; Unity's serializer never leaves a field of a
			// [Serializable] class type null and gives the copy a fresh instance instead.
			if (value == null || value is string)
				return value;
			if (value is Object obj)
				return map.TryGetValue(obj, out Object copy) ? copy : obj;
			Type type = value.GetType();
			if (type.IsValueType)
				return value;
			// Arrays, lists and [Serializable] classes are followed only while depth is below 8
			// here, whereas Unity's serializer stops at a depth of 10.
			if (depth < 8 && value is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item = Copy(array.GetValue(i), map, depth + 1, shallow);
					if (item == Skip)
						return shallow ? value : Skip;
					result.SetValue(item, i);
				}
				return result;
			}
			if (depth < 8 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var result = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					object item = Copy(element, map, depth + 1, shallow);
					if (item == Skip)
						return shallow ? value : Skip;
					result.Add(item);
				}
				return result;
			}
			// a [Serializable] class of the game or a plug-in (not the BCL's collections or delegates)
			if (depth < 8 && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.") && !typeof(Delegate).IsAssignableFrom(type))
			{
				object result = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Declared))
						if (IsSerialized(f))
						{
							object item = Copy(f.GetValue(value), map, depth + 1, false);
							if (item != Skip)
								f.SetValue(result, item);
						}
				return result;
			}
			return shallow ? value : Skip;
		}

		// ---- placeholders for serialized fields no scene or prefab data fills ----

		// as Unity's serializer does on every AddComponent: serialized arrays and lists start empty
		internal static void EmptyCollections(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (!IsSerialized(f) || f.GetValue(c) != null)
						continue;
					Type type = f.FieldType;
					if (type.IsArray)
						f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(type));
				}
		}

		static void Fill(Component c, List<Type> chain)
		{
			chain.Add(c.GetType());
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null)
						continue;
					Type type = f.FieldType;
					object value = null;
					// Unity leaves such an unassigned reference field null; here a new child
					// GameObject named after the field, or a component added to one, fills it
					// instead.
					if (type == typeof(GameObject))
						value = Child(c, f.Name);
					else if (type == typeof(Transform))
						value = Child(c, f.Name).transform;
					else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters && !chain.Contains(type))
					{
						Component part = Child(c, f.Name).AddComponent(type);
						Fill(part, chain);
						value = part;
					}
					if (value != null)
						f.SetValue(c, value);
				}
			chain.RemoveAt(chain.Count - 1);
		}

		static GameObject Child(Component owner, string name)
		{
			var go = new GameObject(name);
			go.transform.m_parent = owner.transform;
			owner.transform.m_children.Add(go.transform);
			return go;
		}
	}
}
