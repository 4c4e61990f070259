// Stand-in for the Unity engine (not rebuilt): the frame loop that Unity's player runs, as API for
// the start and the tests. Host.Step advances frames with a fixed time step; each frame runs
// scene loads, Start, Update, tweens, coroutines, Invoke, LateUpdate, trigger messages, end of
// frame coroutines and the deferred Destroy. An exception thrown by a script is logged and the
// frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class YieldInstruction
    {
        /// <summary>True while a coroutine that yielded this must wait.</summary>
        internal virtual bool KeepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : YieldInstruction, IEnumerator
    {
        public abstract bool keepWaiting { get; }
        internal override bool KeepWaiting { get { return keepWaiting; } }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int readyFrame = int.MaxValue;
        internal float resumeTime = float.MaxValue, resumeRealtime = float.MaxValue;
        internal YieldInstruction until;
        internal Coroutine waitingFor;
        internal override bool KeepWaiting { get { return !done; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Moves only by frameTime each frame, not with wall-clock time as in Unity, so it always
        /// equals unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - Host.levelLoadTime; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Only stored: Frame never sends FixedUpdate or runs a physics step, which Unity does at
        /// this interval.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Host
    {
        /// <summary>The fixed length of one frame, in unscaled seconds.</summary>
        public static float frameTime = 1f / 30f;
        /// <summary>Every line that Debug wrote, for a run or a test to read back.</summary>
        public static readonly List<string> log = new List<string>();

        internal static float levelLoadTime;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        /// <summary>Run at the start of each frame (scene loads).</summary>
        internal static event Action frameStart;
        /// <summary>Run after Update (tweens).</summary>
        internal static event Action afterUpdate;
        /// <summary>Run after LateUpdate (trigger messages).</summary>
        internal static event Action afterLateUpdate;
        /// <summary>Run by Reset, told whether the game restarts on the same device (the SDK stand-ins forget what a test set).</summary>
        internal static event Action<bool> reset;

        class InvokeEntry { public MonoBehaviour mb; public string method; public float due, repeat; }

        #region frame loop
        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames for the given scaled seconds of game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Frame();
            }
            return true;
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledTime += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            frameStart?.Invoke();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (CanRun(mb) && !mb.started) RunStart(mb);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (CanRun(mb) && mb.started) Message(mb, "Update");
            afterUpdate?.Invoke();
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame || co.waitingFor != null) continue;
                bool ready = co.until != null ? !co.until.KeepWaiting
                    : co.readyFrame <= Time.frameCount || co.resumeTime <= Time.time + 1e-5f || co.resumeRealtime <= Time.unscaledTime + 1e-5f;
                if (ready) Advance(co);
            }
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.mb == null) { invokes.Remove(e); continue; }
                if (e.due > Time.time + 1e-5f || !e.mb.gameObject.activeInHierarchy) continue;
                if (e.repeat >= 0) e.due += Math.Max(e.repeat, 1e-4f); else invokes.Remove(e);
                MethodInfo m = FindMethod(e.mb.GetType(), e.method);
                if (m != null) Call(e.mb, m, null);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (CanRun(mb) && mb.started) Message(mb, "LateUpdate");
            // Trigger messages arrive after LateUpdate in this stub. In Unity they come from the
            // physics step before Update, so here the Update and LateUpdate of the same frame run
            // before them rather than after.
            afterLateUpdate?.Invoke();
            // End-of-frame coroutines run before the deferred Destroy below, so they still find
            // objects that were destroyed with no delay this frame. Unity destroys those before
            // rendering, which is before WaitForEndOfFrame resumes.
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && co.endOfFrame) Advance(co);
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time + 1e-5f) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>
        /// Destroys every object, stops everything and sets the clock back to zero; restart keeps
        /// what the device keeps when the game restarts: the PlayerPrefs and the SDK's own state.
        /// </summary>
        public static void Reset(bool restart = false)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroys.Clear(); invokes.Clear();
            DG.Tweening.DOTween.KillAll();
            SceneManagement.SceneManager.ResetAll();
            if (!restart) PlayerPrefs.DeleteAll();
            Input.ResetAll();
            Time.frameCount = 0; Time.time = 0; Time.unscaledTime = 0; Time.deltaTime = 0; Time.timeScale = 1f;
            levelLoadTime = 0;
            log.Clear();
            if (reset != null) reset(restart);
        }

        static bool CanRun(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabledValue && mb.gameObject.activeInHierarchy;
        }

        static void RunStart(MonoBehaviour mb)
        {
            mb.started = true;
            MethodInfo m = FindMethod(mb.GetType(), "Start");
            if (m == null) return;
            object result = Call(mb, m, null);
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }
        #endregion

        #region objects and life cycle
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Message(mb, "Awake");
            if (mb.enabledValue && !mb.destroyed) Message(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(c.gameObject)) yield return g;
        }

        /// <summary>Wakes or enables the scripts of an object that has just become active, and of its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeSelfValue || go.isAsset) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken) Wake(mb);
                else if (mb.enabledValue) Message(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        /// <summary>Disables the scripts of an object that was active and is about to stop being so, and of its active children.</summary>
        internal static void Deactivate(GameObject go)
        {
            if (!go.activeSelfValue) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.awoken) continue;
                if (mb.enabledValue) Message(mb, "OnDisable");
                StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive && !now) Deactivate(go);
            else if (!wasActive && now) Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            Message(mb, mb.enabledValue ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) EndComponent(c, active);
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of " + c.name); return; }
                EndComponent(c, c.gameObject.activeInHierarchy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void EndComponent(Component c, bool active)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.awoken && !mb.destroyed)
            {
                if (active && mb.enabledValue) Message(mb, "OnDisable");
                Message(mb, "OnDestroy");
            }
            StopCoroutines(mb, co => true);
            invokes.RemoveAll(e => e.mb == mb);
            behaviours.Remove(mb);
        }

        /// <summary>Unity never leaves a serialized array, list or event null: neither does AddComponent here.</summary>
        internal static void InitSerializedFields(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || typeof(UnityEventBase).IsAssignableFrom(t))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engineType = type.Assembly == typeof(Host).Assembly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (f.IsPublic || engineType || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go.components)
                    if (c is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.activeSelfValue = src.activeSelfValue;
            dst.tag = src.tag; dst.layer = src.layer;
            map[src] = dst;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component copy;
                if (c is Transform)
                {
                    copy = dst.AddComponent(c.GetType());
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = dst;
                    dst.components.Add(copy);
                    if (copy is MonoBehaviour mb) behaviours.Add(mb);
                }
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentRef = dst.transform;
                dst.transform.children.Add(childCopy.transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform st)
            {
                Transform dt = (Transform)dst;
                dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            }
            if (src is Behaviour sb) ((Behaviour)dst).enabledValue = sb.enabledValue;
            // Unlike Unity's Instantiate, which serializes and gives the clone its own copies,
            // this stub shares between original and clone any field holding an instance of a plain
            // serializable class, and any such items in an array or list. It also copies a field
            // of a type Unity cannot serialize, such as a Dictionary, which Unity leaves at its
            // initial value.
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (v is UnityEventBase) v = Activator.CreateInstance(v.GetType());
                else if (v is Array a)
                {
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    v = copy;
                }
                else if (v is IList list && v.GetType().IsGenericType)
                {
                    IList copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(Remap(item, map));
                    v = copy;
                }
                else v = Remap(v, map);
                f.SetValue(dst, v);
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped) ? mapped : v;
        }
        #endregion

        #region coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            co.endOfFrame = false; co.until = null; co.waitingFor = null;
            co.readyFrame = int.MaxValue; co.resumeTime = float.MaxValue; co.resumeRealtime = float.MaxValue;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Finish(co); return; }
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
            else if (y is WaitForSecondsRealtime wr) co.resumeRealtime = Time.unscaledTime + wr.seconds;
            else if (y is WaitForEndOfFrame) co.endOfFrame = true;
            else if (y is Coroutine child && !child.done) co.waitingFor = child;
            else if (y is YieldInstruction yi && !(y is Coroutine)) co.until = yi;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
            {
                Coroutine c = StartCoroutine(co.owner, nested);
                if (c != null && !c.done) co.waitingFor = c; else co.readyFrame = Time.frameCount + 1;
            }
            else if (y is CustomYieldInstruction cy) co.until = cy;
            else co.readyFrame = Time.frameCount + 1;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine parent in coroutines.ToArray())
                if (parent.waitingFor == co && !parent.done) Advance(parent);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { mb = mb, method = method, due = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(e => e.mb == (object)mb && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(e => e.mb == (object)mb && e.method == method);
        }
        #endregion

        #region messages
        /// <summary>
        /// The named method of the type or its bases, public or not, that takes the argument or none,
        /// as SendMessage picks among overloads.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, object arg = null)
        {
            string key = type.FullName + "." + name + "(" + arg?.GetType().FullName + ")";
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || m.IsAbstract || ps.Length > 1) continue;
                    if (ps.Length == 0 || (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { found = m; break; }
                }
            methods[key] = found;
            return found;
        }

        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
        }

        /// <summary>Calls a script method; an exception is logged and the frame goes on.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        /// <summary>Sends a physics message such as OnTriggerEnter2D to the scripts of an object.</summary>
        internal static void Notify(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !CanRun(mb)) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, arg);
                if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }
        #endregion
    }
}
