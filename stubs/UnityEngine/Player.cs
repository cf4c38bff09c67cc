// Stand-in for the Unity player loop: lifecycle messages by reflection, coroutines, Invoke,
// Destroy at the end of the frame, Instantiate, scenes made by registered builders, and the one
// output of what the player shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	internal class SceneData
	{
		public string name;
		public bool loaded = true;
	}

	public static class Player
	{
		public static TextWriter Output = Console.Out;
		public static void Print(string line) => Output.WriteLine(line);

		public static bool QuitRequested { get; private set; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<SceneData> scenes = new List<SceneData>();
		static readonly List<(string name, LoadSceneMode mode)> pendingLoads = new List<(string, LoadSceneMode)>();
		static readonly SceneData dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad" };
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int loading;
		static bool assetMode, endOfFrame;
		static SceneData buildScene;
		static Button pendingClick;

		internal static SceneData ActiveSceneData { get; private set; }
		internal static bool PointerOverUI { get; private set; }
		public static IEnumerable<string> LoadedScenes => scenes.Select(s => s.name);

		#region host API
		public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

		/// <summary>Builds a prefab or asset: its objects belong to no scene and never run.</summary>
		public static T BuildAsset<T>(Func<T> build)
		{
			bool was = assetMode;
			assetMode = true;
			try { return build(); }
			finally { assetMode = was; }
		}

		/// <summary>Taps a button: its onClick runs in the next frame, with the pointer over the UI.</summary>
		public static void Click(Button button)
		{
			pendingClick = button;
			Input.Tap(button.transform.position);
		}

		/// <summary>The app goes to the background or comes back.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy)
					Call(b, "OnApplicationPause", paused);
		}

		internal static void Quit() => QuitRequested = true;

		/// <summary>The app ends: every object is destroyed.</summary>
		public static void Shutdown()
		{
			// Unity sends OnApplicationQuit before the objects are destroyed, but this stub does
			// not.
			foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
				DestroyNow(go);
			scenes.Clear();
		}

		/// <summary>Back to a player that has not started, for a new launch in the same process.</summary>
		public static void Reset()
		{
			Shutdown();
			foreach (var list in new IList[] { objects, behaviours, pendingAwake, pendingDestroy, coroutines, invokes, pendingLoads }) list.Clear();
			ActiveSceneData = null;
			QuitRequested = false;
			pendingClick = null;
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Reload();
			Resources.ClearCache();
			Physics.Reset();
		}

		public static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed);

		public static void Frame()
		{
			Time.BeginFrame();
			foreach (var b in behaviours.ToList())
			{
				if (Runs(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			// No FixedUpdate messages are sent in this stub, whereas Unity calls FixedUpdate on
			// running behaviours around its physics step.
			Physics.Simulate();
			PointerOverUI = pendingClick != null;
			if (pendingClick != null)
			{
				var button = pendingClick;
				pendingClick = null;
				if (button && button.isActiveAndEnabled && button.interactable)
					button.onClick.Invoke();
			}
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			// OnGUI is sent once per frame here, whereas Unity calls it several times per frame,
			// once for each GUI event such as layout and repaint.
			Broadcast("OnGUI");
			endOfFrame = true;
			RunCoroutines();
			endOfFrame = false;
			Input.Clear();
			PointerOverUI = false;

			foreach (var obj in pendingDestroy.ToList())
				DestroyNow(obj);
			pendingDestroy.Clear();
			var loads = pendingLoads.ToList();
			pendingLoads.Clear();
			foreach (var (name, mode) in loads)
				LoadNow(name, mode);
		}
		#endregion

		#region lifecycle
		static bool Dying(GameObject go) => go.destroyed || go.pendingDestroy || (go.transform.parent != null && Dying(go.transform.parent.gameObject));
		static bool Runs(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !Dying(b.gameObject);

		static void Broadcast(string message)
		{
			foreach (var b in behaviours.ToList())
				if (b.started && Runs(b))
					Call(b, message);
		}

		internal static void Register(GameObject go)
		{
			if (assetMode)
			{
				go.asset = true;
				return;
			}
			objects.Add(go);
			go.sceneData = buildScene ?? ActiveSceneData;
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.asset || !(c is Behaviour b)) return;
			behaviours.Add(b);
			if (loading > 0) pendingAwake.Add(b);
			else if (b.gameObject.activeInHierarchy) AwakeBehaviour(b);
		}

		static void AwakeBehaviour(Behaviour b)
		{
			if (b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		static void ProcessPending()
		{
			while (pendingAwake.Count > 0)
			{
				var list = pendingAwake.ToList();
				pendingAwake.Clear();
				foreach (var c in list)
					if (c is Behaviour b && !b.gameObject.asset && b.gameObject.activeInHierarchy) AwakeBehaviour(b);
			}
		}

		internal static void Activated(GameObject go)
		{
			if (go.asset) return;
			foreach (var b in go.GetComponentsInChildren<Behaviour>())
			{
				if (loading > 0) pendingAwake.Add(b);
				else if (!b.awoken) AwakeBehaviour(b);
				else if (b.enabled) Call(b, "OnEnable");
			}
		}

		/// <summary>
		/// Unity sends OnDisable to the behaviours that went inactive, but this stub sends none and
		/// only ends their coroutines.
		/// </summary>
		internal static void Deactivated(GameObject go)
		{
			foreach (var c in coroutines)
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
		}

		/// <summary>Calls a message method by name, as Unity does; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(Behaviour b, string name, object arg = null)
		{
			var method = arg != null ? (FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0)) : (FindMethod(b.GetType(), name, 0) ?? FindMethod(b.GetType(), name, 1));
			if (method == null) return false;
			try
			{
				var args = method.GetParameters().Length == 0 ? null : new[] { arg };
				if (method.Invoke(b, args) is IEnumerator routine && b is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length == argc);
			return methods[key] = found;
		}
		#endregion

		#region coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
				c.done = true;
				return c;
			}
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogException(e);
				return;
			}
			c.waitingFor = c.routine.Current;
			c.stepFrame = Time.frameCount;
			c.stepAtEndOfFrame = endOfFrame;
			if (c.waitingFor is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
			if (c.waitingFor is IEnumerator nested && !(nested is CustomYieldInstruction)) c.waitingFor = StartCoroutine(c.owner, nested);
		}

		static bool Ready(Coroutine c)
		{
			switch (c.waitingFor)
			{
				case WaitForEndOfFrame _: return endOfFrame && (c.stepFrame < Time.frameCount || !c.stepAtEndOfFrame);
				case Coroutine other: return other.done;
			}
			if (endOfFrame) return false;
			switch (c.waitingFor)
			{
				case WaitForSeconds _: return c.stepFrame < Time.frameCount && Time.time >= c.resumeTime - 1e-5f;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case AsyncOperation op: return op.isDone;
				default: return c.stepFrame < Time.frameCount;
			}
		}

		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			if (endOfFrame) return;
			foreach (var inv in invokes.ToList())
			{
				if (Time.time < inv.time - 1e-5f) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method);
			}
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c != null) c.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));
		#endregion

		#region Destroy, Instantiate, find
		internal static void Destroy(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) go.pendingDestroy = true;
			pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList())
					DestroyComponent(c);
				go.transform.parentTransform?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				// Only OnDestroy is sent here, whereas Unity first calls OnDisable on a behaviour
				// that was enabled and active.
				if (b.awoken) Call(b, "OnDestroy");
				behaviours.Remove(b);
				foreach (var co in coroutines)
					if (co.owner == b) co.done = true;
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		internal static Object FindObjectOfType(Type type) =>
			objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : (GameObject)target;
			// Unity's DontDestroyOnLoad works only on root objects and warns otherwise, whereas
			// this stub silently moves the whole root that the target belongs to.
			go.Root.sceneData = dontDestroyOnLoad;
		}

		/// <summary>
		/// Copies a GameObject's hierarchy with its components and their serialized fields;
		/// references inside the copy point at the copy. Awake runs on the copy before it returns.
		/// </summary>
		internal static Object Instantiate(Object original)
		{
			var source = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			loading++;
			try
			{
				clone = CloneTree(source, null, map);
				foreach (var pair in map)
					if (pair.Key is Component sc) CopyFields(sc, pair.Value, sc.GetType(), map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = source.transform.position;
				clone.transform.localRotation = source.transform.rotation;
			}
			finally
			{
				loading--;
			}
			if (loading == 0) ProcessPending();
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = source.tag;
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				Added(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Unity's rule: public or [SerializeField] instance fields, not [NonSerialized], readonly or delegates.</summary>
		static FieldInfo[] SerializedFields(Type type)
		{
			if (serializedFields.TryGetValue(type, out var found)) return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
			return serializedFields[type] = list.ToArray();
		}

		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(type))
				f.SetValue(target, CopyValue(f.GetValue(source), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null field of a plain serializable class stays null in the copy here, whereas
			// Unity's serializer fills such a field with a new instance.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (type.IsValueType || type == typeof(string)) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsSerializable && !(type.Namespace ?? "").StartsWith("System"))
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			// Other reference values, such as dictionaries, end up shared by the source and the
			// copy in this stub, whereas Unity does not serialize them.
			return value;
		}
		#endregion

		#region scenes
		internal static void QueueLoad(string name, LoadSceneMode mode) => pendingLoads.Add((name, mode));

		/// <summary>Loads a scene now; the first load happens before the frame loop starts.</summary>
		public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!sceneBuilders.TryGetValue(name, out var build))
			{
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				foreach (var old in scenes.ToList())
				{
					Unload(old);
					foreach (var go in Roots(old).ToList()) DestroyNow(go);
				}
			}
			var scene = new SceneData { name = name };
			scenes.Add(scene);
			if (mode == LoadSceneMode.Single || ActiveSceneData == null || !ActiveSceneData.loaded) ActiveSceneData = scene;
			Print($"scene load {name}");
			buildScene = scene;
			loading++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally
			{
				loading--;
				buildScene = null;
			}
			if (loading == 0) ProcessPending();
		}

		static IEnumerable<GameObject> Roots(SceneData scene) => objects.Where(g => g.sceneData == scene && g.transform.parent == null);

		static void Unload(SceneData scene)
		{
			scene.loaded = false;
			scenes.Remove(scene);
			Print($"scene unload {scene.name}");
			if (ActiveSceneData == scene) ActiveSceneData = scenes.LastOrDefault();
		}

		internal static bool UnloadScene(string name)
		{
			var scene = scenes.FirstOrDefault(s => s.name == name);
			if (scene == null) return false;
			Unload(scene);
			foreach (var go in Roots(scene).ToList()) Destroy(go);
			return true;
		}

		internal static SceneData FindScene(string name) => scenes.FirstOrDefault(s => s.name == name);
		#endregion
	}
}
