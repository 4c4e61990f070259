// Stand-in for DOTween (DG.Tweening), outside code that can't be had here, with the one class of
// DOTween Pro that the code uses (DOTweenAnimation). Tweens really move their values over frame
// time: each is updated after Update by the engine stand-in's frame loop, takes its start value
// when it starts, eases, loops, and calls its callbacks. A tween whose target was destroyed is
// killed silently, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens go into a static list through DOTween.Add, which hooks Update onto Host.afterUpdate
    /// the first time it is called. Each frame Advance runs the delay and takes start values
    /// through Setup, then maps elapsed time to a loop and an eased position and hands these to
    /// Apply. A Sequence takes its tweens out of that list and advances them from its own Apply.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, InElastic, OutElastic, InOutElastic, InExpo, OutExpo, InOutExpo }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration, delay, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = DOTween.defaultEaseType;
        internal bool started, playing = true, active = true, complete, autoKill = true, unscaled, relative, isFrom, nested;
        internal TweenCallback onComplete, onStart, onUpdate, onKill, onStepComplete;

        public bool IsActive() { return active; }
        public bool IsPlaying() { return active && playing && !complete; }
        public bool IsComplete() { return complete; }
        public float Duration(bool includeLoops = true) { return includeLoops && loops > 1 ? duration * loops : duration; }
        /// <summary>
        /// includeLoops is ignored here, so this always returns the time since the start across all
        /// loops; DOTween with includeLoops false gives only the time within the current loop.
        /// </summary>
        public float Elapsed(bool includeLoops = true) { return elapsed; }

        /// <summary>Takes the start values; called when the tween first plays.</summary>
        internal abstract void Setup();
        /// <summary>Applies the eased position (0..1) of the current loop.</summary>
        internal abstract void Apply(float t, int loop);

        internal bool TargetGone() { return target is UnityEngine.Object o && o == null; }

        /// <summary>Advances by dt seconds; false once the tween has finished all its loops.</summary>
        internal bool Advance(float dt)
        {
            if (!started)
            {
                if (delayElapsed < delay) { delayElapsed += dt; if (delayElapsed < delay) return true; dt = delayElapsed - delay; }
                started = true;
                Setup();
                onStart?.Invoke();
            }
            elapsed += dt;
            float total = loops < 0 ? float.MaxValue : duration * loops;
            float e = Math.Min(elapsed, total);
            int loop = duration <= 0 ? Math.Max(loops, 1) - 1 : Math.Min((int)(e / duration), Math.Max(loops, 1) - 1);
            if (loops < 0 && duration > 0) loop = (int)(e / duration);
            float local = duration <= 0 ? 1f : Mathf.Clamp01((e - loop * duration) / duration);
            if (e >= total) local = 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1f - local;
            while (completedLoops < loop) { completedLoops++; onStepComplete?.Invoke(); }
            Apply(EaseFunctions.Evaluate(ease, local), loop);
            onUpdate?.Invoke();
            if (e >= total)
            {
                complete = true;
                onStepComplete?.Invoke();
                onComplete?.Invoke();
                return false;
            }
            return true;
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !this.complete)
            {
                if (!started) { started = true; Setup(); }
                Apply(EaseFunctions.Evaluate(ease, loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f), Math.Max(loops, 1) - 1);
                this.complete = true;
                onComplete?.Invoke();
            }
            active = false;
            DOTween.Remove(this);
            onKill?.Invoke();
        }
        public void Complete() { Kill(true); }
        public void Pause() { playing = false; }
        public void Play() { playing = true; }
        public void PlayForward() { playing = true; }
        public void TogglePause() { playing = !playing; }
        public void Restart()
        {
            elapsed = 0; delayElapsed = 0; completedLoops = 0; complete = false; started = false; playing = true;
            if (!active) { active = true; DOTween.Add(this); }
        }
        public void Rewind() { if (started) Apply(EaseFunctions.Evaluate(ease, 0f), 0); elapsed = 0; playing = false; complete = false; }

        /// <summary>A coroutine that yields this waits until the tween completes or is killed.</summary>
        public YieldInstruction WaitForCompletion() { return new TweenWait(this); }
        /// <summary>
        /// In this stub it ends once the tween completes, just like WaitForCompletion; DOTween's
        /// WaitForKill keeps waiting after completion until the tween is killed.
        /// </summary>
        public YieldInstruction WaitForKill() { return new TweenWait(this); }
    }

    sealed class TweenWait : CustomYieldInstruction
    {
        readonly Tween tween;
        public TweenWait(Tween tween) { this.tween = tween; }
        public override bool keepWaiting { get { return tween.active && !tween.complete && !tween.TargetGone(); } }
    }

    /// <summary>A tween of one value between its start value, taken when it starts, and its end value.</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float, int>> setup;
        Action<float, int> apply;
        internal Tweener(object target, float duration, Func<Action<float, int>> setup)
        {
            this.target = target; this.duration = duration; this.setup = setup;
        }
        internal override void Setup() { apply = setup(); }
        internal override void Apply(float t, int loop) { apply?.Invoke(t, loop); }
    }

    /// <summary>Tweens and callbacks placed on one time line; it stops taking new ones once it starts.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        readonly HashSet<TweenCallback> fired = new HashSet<TweenCallback>();
        float lastStart;
        internal Sequence() { ease = Ease.Linear; }

        bool Locked(Tween t)
        {
            return started || !active || (t != null && t.nested);
        }
        void Place(float at, Tween t)
        {
            t.nested = true;
            DOTween.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.delay + t.Duration());
        }
        public Sequence Append(Tween t) { if (Locked(t)) return this; lastStart = duration; Place(duration, t); return this; }
        public Sequence Join(Tween t) { if (Locked(t)) return this; Place(lastStart, t); return this; }
        public Sequence Insert(float atPosition, Tween t) { if (Locked(t)) return this; Place(atPosition, t); return this; }
        public Sequence Prepend(Tween t)
        {
            if (Locked(t)) return this;
            float shift = t.delay + t.Duration();
            for (int i = 0; i < items.Count; i++) items[i] = new KeyValuePair<float, Tween>(items[i].Key + shift, items[i].Value);
            for (int i = 0; i < callbacks.Count; i++) callbacks[i] = new KeyValuePair<float, TweenCallback>(callbacks[i].Key + shift, callbacks[i].Value);
            duration += shift;
            Place(0, t);
            return this;
        }
        public Sequence AppendInterval(float interval) { if (!Locked(null)) duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (!Locked(null)) { callbacks.Add(new KeyValuePair<float, TweenCallback>(atPosition, callback)); duration = Math.Max(duration, atPosition); }
            return this;
        }

        internal override void Setup() { }
        internal override void Apply(float t, int loop)
        {
            float time = t * duration;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                Tween tw = item.Value;
                if (time < item.Key || !tw.active || tw.complete) continue;
                if (tw.TargetGone()) { tw.active = false; continue; }
                float local = time - item.Key - tw.elapsed - tw.delayElapsed;
                if (local > 0 || !tw.started) tw.Advance(Math.Max(local, 0f));
            }
            foreach (KeyValuePair<float, TweenCallback> cb in callbacks)
                if (time >= cb.Key - 1e-5f && fired.Add(cb.Value)) cb.Value();
        }
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked) { Host.afterUpdate += Update; hooked = true; }
            tweens.Add(t);
        }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.playing || t.nested) continue;
                if (t.TargetGone()) { t.active = false; tweens.Remove(t); continue; }
                bool more;
                try { more = t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more && t.autoKill) { t.active = false; tweens.Remove(t); t.onKill?.Invoke(); }
            }
        }

        public static Sequence Sequence() { Sequence s = new Sequence(); Add(s); return s; }

        /// <summary>Kills the tweens whose target or id is the given object; the number killed.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) { t.Kill(complete); n++; }
            return n;
        }
        public static int KillAll(bool complete = false)
        {
            int n = tweens.Count;
            foreach (Tween t in tweens.ToArray()) t.Kill(complete);
            tweens.Clear();
            return n;
        }
        public static int Pause(object targetOrId) { return Each(targetOrId, t => t.Pause()); }
        public static int Play(object targetOrId) { return Each(targetOrId, t => t.Play()); }
        static int Each(object targetOrId, Action<Tween> a)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray()) if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) { a(t); n++; }
            return n;
        }
        public static bool IsTweening(object targetOrId)
        {
            return tweens.Exists(t => (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) && t.IsPlaying());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, duration, () => getter(), v => setter(v), endValue, Mathf.LerpUnclamped, (a, b) => a + b);
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, duration, () => getter(), v => setter(v), endValue, Vector2.LerpUnclamped, (a, b) => a + b);
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(null, duration, () => getter(), v => setter(v), endValue, Vector3.LerpUnclamped, (a, b) => a + b);
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(null, duration, () => getter(), v => setter(v), endValue, LerpColor, (a, b) => a + b);
        }

        internal static Color LerpColor(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

        /// <summary>A tween from the getter's value when it starts to the end value (start + end when relative).</summary>
        internal static Tweener Make<T>(object target, float duration, Func<T> getter, Action<T> setter, T end, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            Tweener tw = null;
            tw = new Tweener(target, duration, () =>
            {
                T start = getter();
                T to = tw.relative ? add(start, end) : end;
                if (tw.isFrom) { T s = start; start = to; to = s; }
                return (t, loop) =>
                {
                    T a = start, b = to;
                    if (tw.loopType == LoopType.Incremental && add != null)
                        for (int i = 0; i < loop; i++) { T step = add(b, lerp(a, b, -1f)); a = b; b = step; }
                    setter(lerp(a, b, t));
                };
            });
            Add(tw);
            return tw;
        }
    }

    static class EaseFunctions
    {
        const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * (float)Math.Pow(t - 1f, 3) + C1 * (float)Math.Pow(t - 1f, 2);
                case Ease.InOutBack:
                    return t < 0.5f ? (float)(Math.Pow(2 * t, 2) * ((C2 + 1) * 2 * t - C2)) / 2f
                                    : (float)(Math.Pow(2 * t - 2, 2) * ((C2 + 1) * (t * 2 - 2) + C2) + 2) / 2f;
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 ? 0 : t == 1 ? 1 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.OutElastic: return t == 0 ? 0 : t == 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InElastic: return t == 0 ? 0 : t == 1 ? 1 : (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
                case Ease.InOutElastic: return t < 0.5f ? Evaluate(Ease.InElastic, 2 * t) / 2f : 0.5f + Evaluate(Ease.OutElastic, 2 * t - 1) / 2f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T From<T>(this T t) where T : Tweener { t.isFrom = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener F(object target, float d, Func<float> g, Action<float> s, float end) { return DOTween.Make(target, d, g, s, end, Mathf.LerpUnclamped, (a, b) => a + b); }
        static Tweener V3(object target, float d, Func<Vector3> g, Action<Vector3> s, Vector3 end) { return DOTween.Make(target, d, g, s, end, Vector3.LerpUnclamped, (a, b) => a + b); }
        static Tweener V2(object target, float d, Func<Vector2> g, Action<Vector2> s, Vector2 end) { return DOTween.Make(target, d, g, s, end, Vector2.LerpUnclamped, (a, b) => a + b); }
        static Tweener C(object target, float d, Func<Color> g, Action<Color> s, Color end) { return DOTween.Make(target, d, g, s, end, DOTween.LerpColor, (a, b) => a + b); }
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

        #region Transform
        public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) { return V3(t, d, () => t.position, v => t.position = Snap(v, snapping), end); }
        /// <summary>
        /// The snapping argument is ignored here, and in DOMoveY, DOLocalMoveX, DOLocalMoveY,
        /// DOAnchorPosX, DOAnchorPosY and DOSizeDelta too; DOTween rounds the values when snapping
        /// is true.
        /// </summary>
        public static Tweener DOMoveX(this Transform t, float end, float d, bool snapping = false) { return F(t, d, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end); }
        public static Tweener DOMoveY(this Transform t, float end, float d, bool snapping = false) { return F(t, d, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end); }
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d, bool snapping = false) { return V3(t, d, () => t.localPosition, v => t.localPosition = Snap(v, snapping), end); }
        public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false) { return F(t, d, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end); }
        public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false) { return F(t, d, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end); }
        public static Tweener DOScale(this Transform t, Vector3 end, float d) { return V3(t, d, () => t.localScale, v => t.localScale = v, end); }
        public static Tweener DOScale(this Transform t, float end, float d) { return DOScale(t, new Vector3(end, end, end), d); }
        public static Tweener DOScaleX(this Transform t, float end, float d) { return F(t, d, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end); }
        public static Tweener DOScaleY(this Transform t, float end, float d) { return F(t, d, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end); }
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) { return Rotate(t, false, end, d, mode); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast) { return Rotate(t, true, end, d, mode); }
        static Tweener Rotate(Transform t, bool local, Vector3 end, float d, RotateMode mode)
        {
            Func<Vector3> g = () => local ? t.localEulerAngles : t.eulerAngles;
            Action<Vector3> s = v => { if (local) t.localEulerAngles = v; else t.eulerAngles = v; };
            // Fast goes the shortest way round on each axis; the other modes turn through the values as given.
            Func<Vector3, Vector3, float, Vector3> lerp = mode == RotateMode.Fast
                ? (a, b, k) => new Vector3(Angle(a.x, b.x, k), Angle(a.y, b.y, k), Angle(a.z, b.z, k))
                : (Func<Vector3, Vector3, float, Vector3>)Vector3.LerpUnclamped;
            Tweener tw = DOTween.Make(t, d, g, s, end, lerp, (a, b) => a + b);
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) tw.SetRelative();
            return tw;
        }
        static float Angle(float a, float b, float t)
        {
            float delta = ((b - a) % 360f + 540f) % 360f - 180f;
            return a + delta * t;
        }
        /// <summary>Moves to the end position while hopping up jumpPower, numJumps times.</summary>
        public static Sequence DOJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float d, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            Tweener tw = new Tweener(t, d, () =>
            {
                start = t.position;
                return (k, loop) => t.position = Snap(Vector3.LerpUnclamped(start, end, k) + Vector3.up * jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * k)), snapping);
            });
            tw.ease = Ease.Linear;
            Sequence s = DOTween.Sequence();
            s.target = t;
            DOTween.Add(tw);
            s.Append(tw);
            return s;
        }
        /// <summary>
        /// elasticity is ignored here, and the scale swings by sin(k·π·vibrato/2)·(1−k) around the
        /// start; DOTween uses elasticity to shape the swing.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            Tweener tw = new Tweener(t, d, () =>
            {
                start = t.localScale;
                return (k, loop) => t.localScale = start + punch * (float)(Math.Sin(k * Math.PI * vibrato / 2) * (1 - k));
            });
            DOTween.Add(tw);
            return tw;
        }
        /// <summary>
        /// vibrato and randomness are ignored, and a new random x and y offset is drawn every
        /// frame; DOTween builds the shake from vibrato and randomness.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float d, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Tweener tw = new Tweener(t, d, () =>
            {
                start = t.localPosition;
                return (k, loop) => t.localPosition = k >= 1f ? start : start + new Vector3(UnityEngine.Random.Range(-strength, strength), UnityEngine.Random.Range(-strength, strength), 0) * (fadeOut ? 1 - k : 1);
            });
            tw.ease = Ease.Linear;
            DOTween.Add(tw);
            return tw;
        }
        /// <summary>
        /// vibrato and randomness are ignored, and only the z angle is turned, by a random amount
        /// drawn again each frame; DOTween builds the shake from vibrato and randomness.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform t, float d, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Quaternion start = Quaternion.identity;
            Tweener tw = new Tweener(t, d, () =>
            {
                start = t.localRotation;
                return (k, loop) => t.localRotation = k >= 1f ? start : start * Quaternion.Euler(0, 0, UnityEngine.Random.Range(-strength, strength) * (fadeOut ? 1 - k : 1));
            });
            tw.ease = Ease.Linear;
            DOTween.Add(tw);
            return tw;
        }
        #endregion

        #region RectTransform
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d, bool snapping = false) { return V2(t, d, () => t.anchoredPosition, v => t.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v, end); }
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float d, bool snapping = false) { return F(t, d, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), end); }
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float d, bool snapping = false) { return F(t, d, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end); }
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float d, bool snapping = false) { return V2(t, d, () => t.sizeDelta, v => t.sizeDelta = v, end); }
        #endregion

        #region UI and renderers
        public static Tweener DOFade(this CanvasGroup g, float end, float d) { return F(g, d, () => g.alpha, v => g.alpha = v, end); }
        public static Tweener DOFade(this Graphic g, float end, float d) { return F(g, d, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, end); }
        public static Tweener DOColor(this Graphic g, Color end, float d) { return C(g, d, () => g.color, v => g.color = v, end); }
        public static Tweener DOFillAmount(this Image g, float end, float d) { return F(g, d, () => g.fillAmount, v => g.fillAmount = v, end); }
        public static Tweener DOValue(this Slider s, float end, float d, bool snapping = false) { return F(s, d, () => s.value, v => s.value = snapping ? Mathf.Round(v) : v, end); }
        /// <summary>Types the text in, character by character.</summary>
        public static Tweener DOText(this Text t, string end, float d, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored, and the text is typed
            // in from empty; DOTween changes it from the current text and can scramble the
            // characters not yet shown.
            Tweener tw = new Tweener(t, d, () => (k, loop) => t.text = end.Substring(0, (int)Math.Round(end.Length * Mathf.Clamp01(k))));
            tw.ease = Ease.Linear;
            DOTween.Add(tw);
            return tw;
        }
        public static Tweener DOFade(this SpriteRenderer r, float end, float d) { return F(r, d, () => r.color.a, v => { Color c = r.color; c.a = v; r.color = c; }, end); }
        public static Tweener DOColor(this SpriteRenderer r, Color end, float d) { return C(r, d, () => r.color, v => r.color = v, end); }
        public static Tweener DOColor(this Material m, Color end, float d) { return C(m, d, () => m.color, v => m.color = v, end); }
        public static Tweener DOFade(this Material m, float end, float d) { return F(m, d, () => m.color.a, v => { Color c = m.color; c.a = v; m.color = c; }, end); }
        public static Tweener DOFloat(this Material m, float end, string property, float d) { return F(m, d, () => m.GetFloat(property), v => m.SetFloat(property, v), end); }
        public static Tweener DOOrthoSize(this Camera c, float end, float d) { return F(c, d, () => c.orthographicSize, v => c.orthographicSize = v, end); }
        public static Tweener DOFade(this AudioSource a, float end, float d) { return F(a, d, () => a.volume, v => a.volume = v, end); }
        #endregion

        #region by target
        public static int DOKill(this Component c, bool complete = false) { return DOTween.Kill(c, complete); }
        public static int DOKill(this Material m, bool complete = false) { return DOTween.Kill(m, complete); }
        public static int DOPause(this Component c) { return DOTween.Pause(c); }
        public static int DOPlay(this Component c) { return DOTween.Play(c); }
        #endregion
    }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
}
