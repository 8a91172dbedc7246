// Stand-in for the Unity engine: objects, components, scenes, saved preferences and the player loop that
// calls the scripts' own Start, Update, LateUpdate and OnGUI frame by frame. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
        /// <summary>
        /// Only null tests false here; in Unity a destroyed object tests false as well.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.components.FirstOrDefault(c => c.GetType().Name == type);
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string method, float delay) => PlayerLoop.invokes.Add((this, method, Time.timeSinceLevelLoad + delay));
        // As in Unity, the routine runs to its first yield at once.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) PlayerLoop.coroutines.Add(routine);
        }
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    /// <summary>Position and rotation in the world; the parent only decides whether a child is shown.</summary>
    public sealed class Transform : Component
    {
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    /// <summary>The host's part: the loaded scene, the scene builders by build index, and the frames.</summary>
    public static class PlayerLoop
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static Action physics;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static int? pending;

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string method)
        {
            foreach (var b in Live())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call(method);
        }

        public static void Frame()
        {
            physics?.Invoke();
            // Start is the first call a script gets here. Unity calls Awake and OnEnable before
            // it, and this loop does not.
            foreach (var b in Live())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; b.Call("Start"); }
            Each("Update");
            foreach (var due in invokes.Where(i => i.at <= Time.timeSinceLevelLoad).ToList())
            {
                invokes.Remove(due);
                due.behaviour.Call(due.method);
            }
            // Each routine takes one step a frame, whatever it yielded. In Unity a yielded
            // WaitForSeconds or nested routine would hold it longer.
            foreach (var routine in coroutines.ToList())
                if (!routine.MoveNext()) coroutines.Remove(routine);
            Each("LateUpdate");
            GUI.Clear();
            Each("OnGUI");
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.EndFrame();
            if (pending is int level) Load(level);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Seconds(float seconds) => Frames((int)MathF.Round(seconds * 60));

        public static void Load(int level)
        {
            pending = null;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            Application.loadedLevel = level;
            Time.timeSinceLevelLoad = 0;
            scenes[level]();
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int loadedLevel;
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;

        // Takes effect at the end of the frame.
        public static void LoadLevel(int index)
        {
            if (PlayerLoop.scenes.ContainsKey(index)) PlayerLoop.pending = index;
            else Debug.LogError("Level " + index + " is not in the build");
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame is a fixed 1/60 s scaled by timeScale, whereas Unity's deltaTime follows
        /// real frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60;
        public static float timeSinceLevelLoad;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? (string)v : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Finds Resources/&lt;path&gt;.* beside the game's assembly; the asset is named after its file.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
