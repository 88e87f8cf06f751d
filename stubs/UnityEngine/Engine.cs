// Stand-in for the Unity engine (the player loop, Time, Input, Screen, Camera, Resources, Animator):
// EngineHost is what the host program drives in Unity's place: scenes built in code, frames stepped,
// pause and quit messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> allObjects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static bool suspended;
		internal static string activeScene = "";

		// Clears the whole engine and reads the settings (environment variables) anew.
		public static void Reset()
		{
			foreach (GameObject g in allObjects.ToList())
				if (!g.destroyed)
					DestroyNow(g, false);
			allObjects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			scenes.Clear();
			loads.Clear();
			Resources.registered.Clear();
			suspended = false;
			activeScene = "";
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.Clear();
			Screen.ResetFromEnvironment();
			Application.ResetFromEnvironment();
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		// Objects made inside Build are woken together when it ends, as a loaded scene's are.
		static void Build(Action build)
		{
			suspended = true;
			try {
				build();
			} finally {
				suspended = false;
			}
			foreach (GameObject g in allObjects.Where(g => g.transform.parent == null).ToList())
				Refresh(g);
		}

		public static void MakePrefab(GameObject go)
		{
			go.prefab = true;
			go.transform.parent = null;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.persistent).ToList())
				DestroyNow(g);
			activeScene = name;
			Build(scenes[name]);
		}

		public static IEnumerable<GameObject> SceneObjects() { return allObjects.Where(g => !g.destroyed && !g.isPrefab); }

		// Awake, OnEnable and OnDisable for every behaviour under go, as its activation now stands.
		internal static void Refresh(GameObject go)
		{
			if (suspended || go == null || go.isPrefab)
				return;
			foreach (GameObject g in go.Hierarchy(true).ToList()) {
				bool active = g.activeInHierarchy;
				if (!active)
					foreach (Coroutine c in coroutines.Where(c => c.owner != null && c.owner.go == g))
						c.done = true;
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) {
					if (b.destroyed)
						continue;
					if (active && !b.awoken) {
						b.awoken = true;
						Messages.Send(b, "Awake");
					}
					bool on = active && b.enabledField && b.go.activeInHierarchy;
					if (on && !b.onEnableCalled && b.awoken) {
						b.onEnableCalled = true;
						Messages.Send(b, "OnEnable");
					} else if (!on && b.onEnableCalled) {
						b.onEnableCalled = false;
						Messages.Send(b, "OnDisable");
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj, float at) { toDestroy.Add((obj, at)); }

		internal static void DestroyNow(Object obj, bool messages = true)
		{
			if (obj == null)
				return;
			if (obj is GameObject go) {
				foreach (GameObject g in go.Hierarchy(true).Reverse().ToList()) {
					foreach (Component c in g.components.ToList())
						DestroyComponent(c, messages);
					g.destroyed = true;
				}
				go.transform.parent?.children.Remove(go.transform);
				allObjects.Remove(go);
				foreach (GameObject g in go.Hierarchy(true).ToList())
					allObjects.Remove(g);
			} else if (obj is Component c) {
				DestroyComponent(c, messages);
				c.go.components.Remove(c);
			} else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool messages)
		{
			if (c.destroyed)
				return;
			if (c is Behaviour b && messages && !suspended) {
				if (b.onEnableCalled) {
					b.onEnableCalled = false;
					Messages.Send(b, "OnDisable");
				}
				if (b.awoken)
					Messages.Send(b, "OnDestroy");
			}
			foreach (Coroutine co in coroutines.Where(co => co.owner == c))
				co.done = true;
			c.destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return SceneObjects().ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
		}

		// One frame: Start, Update, coroutines, LateUpdate, end-of-frame coroutines, scene loads, Destroy.
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.isActiveAndEnabled && b.awoken && !b.destroyed) {
					b.started = true;
					Messages.Send(b, "Start");
				}
			foreach (MonoBehaviour b in Live())
				if (b.started && b.isActiveAndEnabled && !b.destroyed)
					Messages.Send(b, "Update");
			RunCoroutines(false);
			foreach (MonoBehaviour b in Live())
				if (b.started && b.isActiveAndEnabled && !b.destroyed)
					Messages.Send(b, "LateUpdate");
			RunCoroutines(true);
			StepLoads();
			foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList()) {
				toDestroy.Remove(d);
				DestroyNow(d.obj);
			}
			Input.EndFrame();
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (c.Ready(endOfFrame))
					c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		static void StepLoads()
		{
			foreach (AsyncOperation op in loads.ToList()) {
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation) {
					loads.Remove(op);
					LoadScene(op.sceneName);
					op.progress = 1f;
					op.isDone = true;
				}
			}
		}

		// Runs frames at Application.targetFrameRate for the given game time.
		public static void Run(float seconds)
		{
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			for (float t = 0f; t < seconds - 0.0001f; t += dt)
				Frame(dt);
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Live())
				Messages.Send(b, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Live())
				Messages.Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape, Alpha2 }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		// The host presses a key: down this frame, up the next.
		public static void PressKey(KeyCode key)
		{
			held.Add(key);
			down.Add(key);
		}

		internal static void EndFrame()
		{
			up.Clear();
			foreach (KeyCode k in down) {
				held.Remove(k);
				up.Add(k);
			}
			down.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static float dpi = 420f;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight;

		// FLIPFLOP_SCREEN is "WIDTHxHEIGHT", FLIPFLOP_DPI the dots per inch.
		internal static void ResetFromEnvironment()
		{
			string[] size = (Environment.GetEnvironmentVariable("FLIPFLOP_SCREEN") ?? "1080x1920").Split('x');
			width = int.Parse(size[0]);
			height = int.Parse(size[1]);
			dpi = float.Parse(Environment.GetEnvironmentVariable("FLIPFLOP_DPI") ?? "420", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	// An orthographic camera: world units map to pixels through orthographicSize, centred on the camera.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit + c.x, (p.y - Screen.height / 2f) / PixelsPerUnit + c.y, p.z + c.z);
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// The host registers the objects that Unity would find in a Resources folder (prefabs, assets).
		public static void Register(string path, Object obj) { registered[path] = obj; }

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object obj))
				return obj;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = path };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	namespace SceneManagement
	{
		public struct Scene
		{
			public string name { get; internal set; }
		}

		public static class SceneManager
		{
			public static AsyncOperation LoadSceneAsync(string sceneName)
			{
				var op = new AsyncOperation { sceneName = sceneName };
				EngineHost.loads.Add(op);
				return op;
			}

			public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
		}
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
		public bool IsName(string name) { return shortNameHash == Animator.StringToHash(name); }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// Plays states by name: the state machine behaviours that the host hands it hear the exit and the enter.
	public class Animator : Behaviour
	{
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		AnimatorStateInfo state;

		public static int StringToHash(string name) { return name.GetHashCode(); }

		public void Play(string stateName, int layer = 0, float normalizedTime = 0f)
		{
			foreach (StateMachineBehaviour b in behaviours)
				b.OnStateExit(this, state, layer);
			state = new AnimatorStateInfo { shortNameHash = StringToHash(stateName) };
			foreach (StateMachineBehaviour b in behaviours)
				b.OnStateEnter(this, state, layer);
		}
	}
}
