// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, doing the engine's work
// for real: objects and components, a frame loop with Start, Update and coroutines, scenes, prefabs, PlayerPrefs
// and WWW. The host (example/) drives it through Engine, as the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A prefab is built afresh by each Resources.Load, so it is its own copy.
        public static Object Instantiate(Object original) { return original; }
        /// <summary>
        /// A Component passed here throws InvalidCastException in this stub, whereas Unity keeps
        /// the GameObject it is attached to.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).mKeep = true; }
    }

    public class GameObject : Object
    {
        internal bool mKeep;
        internal List<Component> mComponents = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Engine.mObjects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here, with no OnEnable or OnDisable as in Unity, and a child of an
        /// inactive object still gets Start and Update.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in mComponents)
            {
                if (component is T) { return (T)component; }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            // Awake runs even on an inactive object, unlike Unity, which waits until the object is
            // activated.
            Engine.Call(component, "Awake", null);
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in mComponents.ToArray()) { Engine.Call(component, methodName, value); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Setting it only records the parent, unlike Unity's Transform.parent, which also moves
        /// the object in the hierarchy.
        /// </summary>
        public Transform parent;
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool mStarted;

        // Runs up to the first yield now; Engine.Step resumes it once a frame after Update.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) { Engine.mCoroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine)); }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    }

    public static class Time
    {
        static readonly Stopwatch mClock = Stopwatch.StartNew();
        public static float timeScale = 1;
        /// <summary>
        /// Counts from when Time's static fields are initialized, not from the start of the player
        /// as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)mClock.Elapsed.TotalSeconds; } }
        public static float deltaTime { get { return Engine.mFrameSeconds * timeScale; } }
    }

    public enum KeyCode { C, Mouse0, Mouse1 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.mDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return Engine.mDown.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return Engine.mUp.Contains(KeyCode.Mouse0 + button); }
    }

    public static class PlayerPrefs
    {
        static readonly string mFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> mPrefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (mPrefs == null)
                {
                    mPrefs = File.Exists(mFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(mFile)) : new Dictionary<string, string>();
                }
                return mPrefs;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string value; return Prefs.TryGetValue(key, out value) ? int.Parse(value) : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
        public static string GetString(string key) { string value; return Prefs.TryGetValue(key, out value) ? value : string.Empty; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void Save() { File.WriteAllText(mFile, JsonSerializer.Serialize(Prefs)); }
    }

    public static class Debug
    {
        // True in the editor and in a development build, as here; false stands for a release build.
        public static bool isDebugBuild = true;
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting() { return false; }
    }

    public class WaitForSeconds : YieldInstruction
    {
        float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
        internal override bool KeepWaiting() { mSeconds -= Time.deltaTime; return mSeconds > 0; }
    }

    public class WWWForm
    {
        internal Dictionary<string, string> mFields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { mFields[fieldName] = value; }
    }

    // A real HTTP request; HttpClient takes its proxy from HTTP_PROXY.
    public class WWW : YieldInstruction
    {
        static readonly HttpClient mClient = new HttpClient();
        readonly Task mTask;
        public string error;
        public byte[] bytes;

        public WWW(string url) { mTask = Fetch(mClient.GetAsync(url)); }
        public WWW(string url, WWWForm form) { mTask = Fetch(mClient.PostAsync(url, new FormUrlEncodedContent(form.mFields))); }

        async Task Fetch(Task<HttpResponseMessage> request)
        {
            try
            {
                HttpResponseMessage response = await request;
                response.EnsureSuccessStatusCode();
                bytes = await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal override bool KeepWaiting() { return !mTask.IsCompleted; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // A prefab the host registered, else the text resource Resources/<path>.txt beside the binaries, else null.
        public static Object Load(string path)
        {
            Func<GameObject> prefab;
            // Each call builds a new GameObject that is already in the scene and gets Start and
            // Update, whereas Unity's Resources.Load returns the prefab asset, which joins the
            // scene only when instantiated.
            if (Engine.mPrefabs.TryGetValue(path, out prefab)) { return prefab(); }

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) { return null; }
            TextAsset asset = new TextAsset();
            asset.text = File.ReadAllText(file);
            return asset;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name) { Engine.mPendingLevel = name; }
    }

    // The Unity player's part, for the host alone: prefabs and scenes of the editor, input and the frame loop.
    public static class Engine
    {
        internal static List<GameObject> mObjects = new List<GameObject>();
        internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> mCoroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static Dictionary<string, Func<GameObject>> mPrefabs = new Dictionary<string, Func<GameObject>>();
        internal static Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
        internal static HashSet<KeyCode> mDown = new HashSet<KeyCode>(), mUp = new HashSet<KeyCode>();
        internal static float mFrameSeconds;
        internal static string mPendingLevel;

        public static void RegisterPrefab(string path, Func<GameObject> build) { mPrefabs[path] = build; }
        public static void RegisterScene(string name, Action build) { mScenes[name] = build; }

        // Drops every object and coroutine: a new run of the player.
        public static void Reset()
        {
            mObjects.Clear();
            mCoroutines.Clear();
            mPendingLevel = null;
            Application.loadedLevelName = null;
            Time.timeScale = 1;
            Debug.isDebugBuild = true;
        }

        public static void Step(float seconds, IEnumerable<KeyCode> down, IEnumerable<KeyCode> up)
        {
            mFrameSeconds = seconds;
            mDown = new HashSet<KeyCode>(down);
            mUp = new HashSet<KeyCode>(up);
            var coroutines = mCoroutines.ToArray();

            for (int i = 0; i < mObjects.Count; i++)
            {
                foreach (Component component in mObjects[i].mComponents.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.mStarted && mObjects[i].activeSelf)
                    {
                        behaviour.mStarted = true;
                        Call(behaviour, "Start", null);
                    }
                }
            }
            foreach (GameObject go in mObjects.ToArray())
            {
                if (go.activeSelf && mObjects.Contains(go)) { go.SendMessage("Update"); }
            }
            foreach (var coroutine in coroutines)
            {
                bool alive = mObjects.Contains(coroutine.Key.gameObject);
                YieldInstruction wait = coroutine.Value.Current as YieldInstruction;
                if (alive && wait != null && wait.KeepWaiting()) { continue; }
                if (!alive || !coroutine.Value.MoveNext()) { mCoroutines.Remove(coroutine); }
            }
            if (mPendingLevel != null) { LoadPendingLevel(); }
        }

        static void LoadPendingLevel()
        {
            string level = mPendingLevel;
            mPendingLevel = null;
            // Objects dropped here get no OnDestroy, unlike Unity, and their coroutines stop only
            // when the next Step finds them gone.
            mObjects.RemoveAll(go => !Root(go).mKeep);
            Action build;
            if (mScenes.TryGetValue(level, out build)) { build(); }
            Application.loadedLevelName = level;
            // Unity passes the scene's build index; here it is the scene's position among the
            // registered ones, -1 for a scene never registered.
            int index = new List<string>(mScenes.Keys).IndexOf(level);
            foreach (GameObject go in mObjects.ToArray()) { go.SendMessage("OnLevelWasLoaded", index); }
        }

        static GameObject Root(GameObject go)
        {
            Transform transform = go.transform;
            while (transform.parent != null) { transform = transform.parent; }
            return transform.gameObject;
        }

        // Calls the method of that name, private ones and those of base classes too, as Unity's messages do.
        internal static void Call(Component target, string methodName, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    int count = method.GetParameters().Length;
                    // With a value only a one-parameter method matches, whereas Unity's
                    // SendMessage also calls a receiver that takes no parameter.
                    if (method.Name == methodName && count == (value == null ? 0 : 1))
                    {
                        method.Invoke(target, count == 0 ? null : new[] { value });
                        return;
                    }
                }
            }
        }
    }
}
