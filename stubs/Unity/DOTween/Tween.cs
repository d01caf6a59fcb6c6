// Stand-in for DOTween's tween types (Tween, Tweener, TweenerCore, Sequence) and its update loop: a small working
// tween engine driven by StandInLoop.Tick, using Time.deltaTime (unscaled after SetUpdate(true)).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;
        internal object id, target;
        internal float duration, delay, elapsedDelay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f, period;
        internal Sequence parent;
        internal bool isRelative, ignoreTimeScale, active = true, playing = true, started, complete, inSequence;

        internal abstract void Startup();
        internal abstract void Apply(float eased);
        internal virtual void NextLoop() { }

        internal virtual void Rewind()
        {
            elapsed = 0;
            completedLoops = 0;
            complete = false;
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Moves the tween to t seconds after its delay, running loop steps and callbacks on the way.
        internal void Goto(float t)
        {
            if (!active) return;
            if (!started)
            {
                started = true;
                try { Startup(); }
                catch (Exception e) { Debug.LogException(e); Die(true); return; }
                Call(onStart);
                if (!active) return;
            }
            float full = FullDuration;
            t = Mathf.Clamp(t, 0, full);
            elapsed = t;
            bool end = t >= full;
            int loop;
            float pos;
            if (end) { loop = loops - 1; pos = duration; }
            else if (duration <= 0) { loop = 0; pos = 0; }
            else { loop = (int)(t / duration); pos = t - loop * duration; }
            while (completedLoops < loop)
            {
                if (!Render(duration, completedLoops)) return;
                completedLoops++;
                NextLoop();
                Call(onStepComplete);
                if (!active) return;
            }
            if (!Render(pos, loop)) return;
            Call(onUpdate);
            if (!active || !end || complete) return;
            complete = true;
            Call(onStepComplete);
            if (!active) return;
            Call(onComplete);
            if (!inSequence) Die(false);
        }

        private bool Render(float pos, int loop)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                var top = this;
                while (top.parent != null) top = top.parent;
                top.Die(true);
                return false;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) pos = duration - pos;
            try { Apply(EaseManager.Evaluate(ease, pos, duration, overshoot, period)); }
            catch (Exception e) { Debug.LogException(e); Die(true); return false; }
            return active;
        }

        internal void Die(bool silent)
        {
            if (!active) return;
            active = false;
            playing = false;
            if (this is Sequence s) s.KillItems();
            if (!silent) Call(onKill);
        }

        internal void GotoEnd()
        {
            if (!active) return;
            if (loops < 0) loops = completedLoops + 1;
            Goto(FullDuration);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SetFrom(bool relative);
    }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 startValue, endValue, origStart, origEnd;
        internal Func<T1, T2, T2> startFn;            // (current, end) -> start
        internal Func<T1, T2, T2, float, T1> lerpFn;  // (current, start, end, eased) -> value
        internal Func<T2, T2, T2> addFn, subFn;       // null where relative and incremental make no sense
        private bool _fromSet;

        internal override void Startup()
        {
            if (!_fromSet)
            {
                startValue = startFn(getter(), endValue);
                if (isRelative && addFn != null) endValue = addFn(startValue, endValue);
            }
            origStart = startValue;
            origEnd = endValue;
        }

        internal override void Apply(float eased) => setter(lerpFn(getter(), startValue, endValue, eased));

        internal override void NextLoop()
        {
            if (loopType != LoopType.Incremental || addFn == null) return;
            var change = subFn(endValue, startValue);
            startValue = endValue;
            endValue = addFn(endValue, change);
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (!started) return;
            startValue = origStart;
            endValue = origEnd;
            if (!active || target is UnityEngine.Object o && o == null) return;
            try { Apply(0); }
            catch (Exception e) { Debug.LogException(e); Die(true); }
        }

        internal override void SetFrom(bool relative)
        {
            if (started) return;
            var current = getter();
            var now = startFn(current, endValue);
            var from = relative && addFn != null ? addFn(now, endValue) : endValue;
            startValue = from;
            endValue = now;
            isRelative = false;
            _fromSet = true;
            setter(lerpFn(current, from, from, 0));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> _items = new List<(float, Tween, TweenCallback)>();
        private float _lastInsert, _last = -1;

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (tween.inSequence || !tween.active) return;
                tween.inSequence = true;
                tween.parent = this;
                if (tween.loops < 0) tween.loops = 1;
            }
            int i = _items.Count;
            while (i > 0 && _items[i - 1].at > at) i--;
            _items.Insert(i, (at, tween, callback));
            _lastInsert = at;
            if (tween != null) duration = Mathf.Max(duration, at + tween.delay + tween.FullDuration);
            else duration = Mathf.Max(duration, at);
        }

        internal void AddInterval(float interval) => duration += interval;
        internal float LastInsert => _lastInsert;

        internal override void Startup() { }

        internal override void Apply(float eased)
        {
            float p = eased * duration;
            bool forward = p >= _last;
            for (int k = 0; k < _items.Count; k++)
            {
                var (at, tween, callback) = _items[forward ? k : _items.Count - 1 - k];
                if (callback != null)
                {
                    if (forward ? _last < at && at <= p : p < at && at <= _last) Call(callback);
                }
                else if (tween.active)
                {
                    float local = p - at - tween.delay;
                    if (forward && local >= 0 && !tween.complete) tween.Goto(local);
                    else if (!forward && tween.started && tween.elapsed > Mathf.Max(local, 0))
                    {
                        tween.complete = false;
                        tween.Goto(local);
                    }
                }
                if (!active) return;
            }
            _last = p;
        }

        internal override void NextLoop()
        {
            if (loopType != LoopType.Yoyo) RewindItems();
        }

        internal override void Rewind()
        {
            base.Rewind();
            RewindItems();
        }

        private void RewindItems()
        {
            for (int k = _items.Count - 1; k >= 0; k--) _items[k].tween?.Rewind();
            _last = -1;
        }

        internal void KillItems()
        {
            foreach (var item in _items) item.tween?.Die(true);
        }
    }

    // The update loop: every live top-level tween moves on once a frame.
    internal static class TweenManager
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        static TweenManager() { StandInLoop.Tick += Update; }

        internal static T Add<T>(T tween) where T : Tween
        {
            Tweens.Add(tween);
            return tween;
        }

        private static void Update()
        {
            foreach (var t in Tweens.ToArray())
            {
                if (!t.active || !t.playing || t.inSequence) continue;
                // Only Unity's frame delta is used here; DOTween also multiplies it by its global
                // DOTween.timeScale and by the tween's own timeScale, neither of which exists in
                // this stub.
                float dt = t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (t.elapsedDelay < t.delay)
                {
                    t.elapsedDelay += dt;
                    if (t.elapsedDelay < t.delay) continue;
                    dt = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                }
                t.Goto(t.elapsed + dt);
            }
            Tweens.RemoveAll(t => !t.active || t.inSequence);
        }
    }
}
