// Stand-in for the Unity engine (not rebuilt): Debug (to standard output), PlayerPrefs (in
// memory, Save writes a file), Application, Screen, Input (set by the host), Resources (views
// read from the text files of src/Resources, blank placeholders for other assets), AsyncOperation
// and SceneManager (a load completes on a following frame and destroys every root that
// DontDestroyOnLoad did not keep).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's services for the host. Logs go to standard output and Host.log, preferences
    /// live in memory, and input is set by the host for the next frame. Resources builds views from
    /// text files and gives blank placeholders for art, and scene loads are finished at Host's
    /// frame start.
    /// </summary>
    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string line = prefix + message;
            Host.log.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>Writes every value, one "key=type:value" line each, to PlayerPrefs.txt under persistentDataPath.</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
                values.Select(p => p.Key + "=" + p.Value.GetType().Name + ":" + p.Value));
        }
    }

    public static partial class Application
    {
        /// <summary>
        /// Always reports IPhonePlayer, whatever system runs the program, unlike Unity, which
        /// reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "salon-stand-in", "persistent");
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static int targetFrameRate { get; set; }
        /// <summary>Every address asked for, in order; nothing is opened.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only logs here, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here so the host can choose a size, unlike Unity, where width and height are
        /// read-only and change through SetResolution.
        /// </summary>
        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;
    }

    public enum KeyCode { None, Escape = 27, A = 97 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input as the host sets it: a mouse (or one finger) and keys, read by the frame that follows.</summary>
    public static class Input
    {
        static readonly bool[] pressed = new bool[3];
        static readonly int[] changedFrame = new int[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static int keysFrame;
        public static Vector3 mousePosition { get; set; }
        public static List<Touch> touches = new List<Touch>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool multiTouchEnabled { get; set; }

        /// <summary>Presses or releases a mouse button for the frame that runs next.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            pressed[button] = down;
            changedFrame[button] = Time.frameCount + 1;
        }
        public static bool GetMouseButton(int button) { return pressed[button]; }
        public static bool GetMouseButtonDown(int button) { return pressed[button] && changedFrame[button] == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return !pressed[button] && changedFrame[button] == Time.frameCount; }
        /// <summary>Presses a key for the frame that runs next.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); keysFrame = Time.frameCount + 1; }
        public static bool GetKeyDown(KeyCode key) { return keysFrame == Time.frameCount && keysDown.Contains(key); }
        /// <summary>
        /// True only on the frame a key was pressed, unlike Unity, where GetKey stays true for as
        /// long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        internal static void ResetAll()
        {
            Array.Clear(pressed, 0, 3); Array.Clear(changedFrame, 0, 3);
            keysDown.Clear(); touches.Clear(); mousePosition = Vector3.zero;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal override bool KeepWaiting { get { return !isDone; } }
        internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public static class Resources
    {
        /// <summary>Where the views are read from: the Resources folder copied beside the program.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>
        /// Art types never come back null, because a missing file gives a blank placeholder, unlike
        /// Unity, which returns null for a path it cannot find.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object found) && found != null) return found;
            Object loaded;
            string file = Path.Combine(root, path + ".txt");
            if (type == typeof(GameObject) || type == typeof(Object))
                loaded = File.Exists(file) ? View.Read(file, path) : null;
            else if (type == typeof(TextAsset))
                loaded = File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
            else loaded = Placeholder(type, Path.GetFileName(path));
            if (loaded != null) cache[key] = loaded;
            return loaded;
        }

        /// <summary>A blank asset named after the path's last part, for art that the project does not hold.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
            else if (type == typeof(AudioClip)) o = AudioClip.Create(name, 44100, 1, 44100, false);
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// Always empty in this stub, unlike Unity, which loads every asset of the type under the
        /// folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        /// <summary>
        /// Always an empty array here, unlike Unity, which returns every loaded object of the type.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return (Object[])Array.CreateInstance(type, 0); }
        /// <summary>
        /// Completes at once and frees nothing, unlike Unity, which unloads unused assets in the
        /// background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object asset) { }
    }

    /// <summary>
    /// Reads a view of src/Resources: one object a line, "Name: Component, Component", children
    /// indented by two spaces under their parent; "(inactive)" after the name keeps the object off.
    /// A line "@field = value" indented under an object sets that serialized field (or settable
    /// property, such as enabled) of its component that has it, "@Component.field" of the named
    /// component: a plain value (an enum by name), or the objects at paths from the view's root
    /// (their component of the field's type), art by name (the blank placeholder Resources gives), a colour as
    /// "#RRGGBB" or "#RRGGBBAA"; several separated by commas for an array.
    /// </summary>
    static class View
    {
        internal static GameObject Read(string file, string path)
        {
            List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
            List<KeyValuePair<GameObject, string[]>> fields = new List<KeyValuePair<GameObject, string[]>>();
            GameObject root = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                int depth = (raw.Length - raw.TrimStart().Length) / 2;
                if (raw.TrimStart().StartsWith("@"))
                {
                    while (stack[stack.Count - 1].Key >= depth) stack.RemoveAt(stack.Count - 1);
                    string[] binding = raw.Trim().Substring(1).Split(new[] { '=' }, 2);
                    fields.Add(new KeyValuePair<GameObject, string[]>(stack[stack.Count - 1].Value, new[] { binding[0].Trim(), binding[1].Trim() }));
                    continue;
                }
                string[] parts = raw.Trim().Split(new[] { ':' }, 2);
                string name = parts[0].Trim();
                bool inactive = name.EndsWith("(inactive)");
                if (inactive) name = name.Substring(0, name.Length - "(inactive)".Length).Trim();
                GameObject go = new GameObject(name, true);
                if (parts.Length > 1)
                    foreach (string c in parts[1].Split(','))
                        if (c.Trim().Length > 0) go.AddComponent(FindType(c.Trim(), path));
                go.activeSelfValue = !inactive;
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= depth) stack.RemoveAt(stack.Count - 1);
                if (stack.Count == 0) root = go;
                else go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
                stack.Add(new KeyValuePair<int, GameObject>(depth, go));
            }
            foreach (KeyValuePair<GameObject, string[]> f in fields) Bind(root, f.Key, f.Value[0], f.Value[1], path);
            return root;
        }

        static void Bind(GameObject root, GameObject owner, string field, string value, string path)
        {
            // "Component.member" names the component when several have the member.
            string[] named = field.Split('.');
            field = named[named.Length - 1];
            foreach (Component c in owner.GetComponents<Component>())
            {
                if (named.Length > 1 && c.GetType().Name != named[0]) continue;
                System.Reflection.FieldInfo f = null;
                for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
                    f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                System.Reflection.PropertyInfo prop = f == null ? c.GetType().GetProperty(field) : null;
                if (f == null && (prop == null || !prop.CanWrite)) continue;
                Type fieldType = f != null ? f.FieldType : prop.PropertyType;
                Type type = fieldType.IsArray ? fieldType.GetElementType() : fieldType;
                string[] parts = fieldType.IsArray ? value.Split(',') : new[] { value };
                Array values = Array.CreateInstance(type, parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    string part = parts[i].Trim();
                    if (type == typeof(Color)) { values.SetValue(HexColor(part), i); continue; }
                    if (type.IsEnum) { values.SetValue(Enum.Parse(type, part), i); continue; }
                    if (!typeof(Object).IsAssignableFrom(type)) { values.SetValue(Convert.ChangeType(part, type, System.Globalization.CultureInfo.InvariantCulture), i); continue; }
                    if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) { values.SetValue(Resources.Load(part, type), i); continue; }
                    Transform at = part == "." ? root.transform : root.transform.Find(part);
                    if (at == null) throw new InvalidOperationException("View " + path + " binds " + field + " to a missing object " + part);
                    values.SetValue(type == typeof(GameObject) ? at.gameObject : (object)at.GetComponent(type), i);
                }
                object v = fieldType.IsArray ? values : values.GetValue(0);
                if (f != null) f.SetValue(c, v); else prop.SetValue(c, v);
                return;
            }
            throw new InvalidOperationException("View " + path + " binds an unknown field " + field + " of " + owner.name);
        }

        /// <summary>A colour written "#RRGGBB" or "#RRGGBBAA".</summary>
        static Color HexColor(string hex)
        {
            uint v = Convert.ToUInt32(hex.TrimStart('#').PadRight(8, 'F'), 16);
            return new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
        }

        static Type FindType(string name, string path)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetTypes().FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new InvalidOperationException("View " + path + " names an unknown component " + name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Always true here, unlike Unity, where a scene that is still loading reports false.
        /// </summary>
        public bool isLoaded { get { return true; } }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", buildIndex = 0 };
        static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>Stand-in API: what the host places in a scene when it loads, before sceneLoaded, by scene name.</summary>
        public static readonly Dictionary<string, Action> sceneContent = new Dictionary<string, Action>();
        static bool hooked;

        public static Scene GetActiveScene() { return active; }

        /// <summary>The load reports progress on the next frame and completes on the one after.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // The mode is ignored, and every load destroys the roots not kept, unlike Unity, whose
            // Additive mode keeps the objects already loaded.
            if (!hooked) { Host.frameStart += Process; hooked = true; }
            AsyncOperation op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }

        static void Process()
        {
            foreach (KeyValuePair<string, AsyncOperation> p in pending.ToArray())
            {
                if (p.Value.progress < 0.9f || !p.Value.allowSceneActivation) { p.Value.progress = 0.9f; continue; }
                pending.Remove(p);
                foreach (GameObject go in Host.Objects())
                    if (go.transform.parent == null && !go.keptOnLoad) Object.DestroyImmediate(go);
                // The build index counts loads in this stub, unlike Unity, which takes it from the
                // build settings.
                active = new Scene { name = p.Key, buildIndex = active.buildIndex + 1 };
                Host.levelLoadTime = Time.time;
                if (sceneContent.TryGetValue(p.Key, out Action place)) place();
                Debug.Log("Scene loaded: " + p.Key);
                p.Value.Complete();
                // Always passes Single, even for an Additive request, unlike Unity, which passes
                // the mode used.
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            }
        }

        internal static void ResetAll() { pending.Clear(); sceneContent.Clear(); active = new Scene { name = "" }; }
    }
}
