// Stand-in for DOTween's static API (DOTween, DOVirtual), its settings and control extensions, and the shortcut
// extensions the scripts call (Transform, RectTransform, Component.DOKill). Plain; see Tween.cs for the engine.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new DG.Tweening.Sequence());

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make<float, float, FloatOptions>(null, getter, setter, endValue, duration, (c, e) => c, (c, a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);

        public static TweenerCore<long, long, NoOptions> To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) =>
            Make<long, long, NoOptions>(null, getter, setter, endValue, duration, (c, e) => c, (c, a, b, t) => (long)Math.Round(a + (b - a) * (double)t), (a, b) => a + b, (a, b) => a - b);

        /// <summary>Kills the tweens whose target or id is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in TweenManager.Tweens.ToArray())
                if (t.active && !t.inSequence && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Tweens.ToArray())
                if (t.active && !t.inSequence) { t.Kill(complete); n++; }
            return n;
        }

        internal static TweenerCore<T1, T2, TO> Make<T1, T2, TO>(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2, T2> start, Func<T1, T2, T2, float, T1> lerp, Func<T2, T2, T2> add = null, Func<T2, T2, T2> sub = null) where TO : struct =>
            TweenManager.Add(new TweenerCore<T1, T2, TO>
            {
                target = target, getter = getter, setter = setter, endValue = endValue, duration = duration,
                startFn = start, lerpFn = lerp, addFn = add, subFn = sub
            });

        // A Vector3 tween; axis 0/1/2 moves only that axis and leaves the others as they are at each step.
        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, int axis = -1) =>
            Make<Vector3, Vector3, VectorOptions>(target, getter, setter, end, duration, (c, e) => c, (c, a, b, t) =>
            {
                var v = Vector3.LerpUnclamped(a, b, t);
                if (axis < 0) return v;
                c[axis] = v[axis];
                return c;
            }, (a, b) => a + b, (a, b) => a - b);

        internal static TweenerCore<Vector2, Vector2, VectorOptions> V2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 end, float duration, int axis) =>
            Make<Vector2, Vector2, VectorOptions>(target, getter, setter, end, duration, (c, e) => c, (c, a, b, t) =>
            {
                c[axis] = a[axis] + (b[axis] - a[axis]) * t;
                return c;
            }, (a, b) => a + b, (a, b) => a - b);
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback once delay seconds of frames have passed (unscaled time unless told otherwise).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AddInterval(delay);
            s.onStepComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, t.loopType);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.started || t.inSequence) return t;
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (!t.started) t.isRelative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener { t.SetFrom(isRelative); return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.LastInsert, t, null); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.GotoEnd();
            t.Die(false);
        }

        public static void Complete(this Tween t) => t?.GotoEnd();
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.inSequence) return;
            t.Rewind();
            if (includeDelay) t.elapsedDelay = 0;
            t.playing = true;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;

        /// <summary>Waits in a coroutine until the tween completes or is killed (a CustomYieldInstruction here).</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);

        private sealed class TweenWait : CustomYieldInstruction
        {
            private readonly Tween _t;
            public TweenWait(Tween t) { _t = t; }
            public override bool keepWaiting => _t != null && _t.active && !_t.complete;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        /// <summary>
        /// The snapping argument is ignored in this stub, here and in the other move and anchor
        /// shortcuts, unlike DOTween, where true rounds every tweened value to a whole number.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.V3(target, () => target.position, x => target.position = x, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V3(target, () => target.position, x => target.position = x, new Vector3(endValue, 0, 0), duration, 0);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V3(target, () => target.position, x => target.position = x, new Vector3(0, endValue, 0), duration, 1);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0), duration, 0);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0), duration, 1);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.V3(target, () => target.localScale, x => target.localScale = x, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make<Quaternion, Vector3, QuaternionOptions>(target, () => target.rotation, x => target.rotation = x, endValue, duration,
                (c, e) => c.eulerAngles, (c, a, b, t) =>
                {
                    var d = b - a;
                    if (mode == RotateMode.Fast) d = new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z));
                    return Quaternion.Euler(a + d * t);
                }, (a, b) => a + b, (a, b) => a - b);
            t.isRelative = mode >= RotateMode.WorldAxisAdd;
            return t;
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            DOTween.Make<Quaternion, Quaternion, NoOptions>(target, () => target.localRotation, x => target.localRotation = x, endValue, duration,
                (c, e) => c, (c, a, b, t) => Quaternion.Slerp(a, b, t), (a, b) => a * b, (e, s) => Quaternion.Inverse(s) * e);

        /// <summary>Moves along the waypoints from the current position, at constant speed along the path.</summary>
        public static TweenerCore<Vector3, Vector3[], PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // The gizmoColor and pathMode arguments are not used here, unlike DOTween, which draws
            // the path in the Scene view with gizmoColor.
            Vector3[] samples = null;
            float[] lengths = null;
            return DOTween.Make<Vector3, Vector3[], PathOptions>(target, () => target.position, x => target.position = x, path, duration, (c, e) =>
            {
                var pts = new Vector3[e.Length + 1];
                pts[0] = c;
                Array.Copy(e, 0, pts, 1, e.Length);
                samples = pathType == PathType.Linear ? pts : CatmullRom(pts, Mathf.Max(1, resolution));
                lengths = new float[samples.Length];
                for (int i = 1; i < samples.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
                return pts;
            }, (c, a, b, t) =>
            {
                float d = Mathf.Clamp01(t) * lengths[lengths.Length - 1];
                for (int i = 1; i < samples.Length; i++)
                    if (d <= lengths[i] && lengths[i] > lengths[i - 1])
                        return Vector3.LerpUnclamped(samples[i - 1], samples[i], (d - lengths[i - 1]) / (lengths[i] - lengths[i - 1]));
                return samples[samples.Length - 1];
            });
        }

        private static Vector3[] CatmullRom(Vector3[] p, int res)
        {
            var list = new System.Collections.Generic.List<Vector3>();
            int n = p.Length;
            for (int i = 0; i < n - 1; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, n - 1)];
                for (int j = 0; j < res; j++)
                {
                    float t = (float)j / res, t2 = t * t, t3 = t2 * t;
                    list.Add(0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3));
                }
            }
            list.Add(p[n - 1]);
            return list.ToArray();
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            DOShakePosition(target, duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut, randomnessMode);

        /// <summary>Shakes localPosition around where it starts and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            // The randomness, randomnessMode and snapping arguments have no effect in this stub,
            // unlike DOTween, where they shape the random direction of each shake step and can
            // round the offsets to whole numbers.
            int n = Mathf.Max(2, Mathf.RoundToInt(vibrato * duration));
            var offsets = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float sign = i % 2 == 0 ? 1 : -1, decay = fadeOut ? 1 - (float)i / n : 1;
                var v = new Vector3(sign * Random.Range(0.4f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                offsets[i] = Vector3.Scale(v, strength) * decay;
            }
            var t = DOTween.Make<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, x => target.localPosition = x, strength, duration,
                (c, e) => c, (c, a, b, e) =>
                {
                    float f = Mathf.Clamp01(e) * n;
                    int i = Math.Min((int)f, n - 1);
                    return a + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], f - i);
                });
            t.ease = Ease.Linear;
            return t;
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>
        /// The snapping argument is ignored here, unlike DOTween, where it rounds the anchored
        /// position to whole numbers.
        /// </summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(endValue, 0), duration, 0);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            DOTween.V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(0, endValue), duration, 1);
    }
}
