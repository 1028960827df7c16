// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced each frame by a hidden component, with delays, eases, loops, callbacks and kill by target.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public sealed class TweenerCore<T> : Tweener
    {
        internal DOSetter<T> put;
        internal T start;
        internal bool fromSet;

        internal TweenerCore() { }

        public TweenerCore<T> From(T fromValue)
        {
            if (active && !started) { start = fromValue; fromSet = true; put(fromValue); }
            return this;
        }
    }

    /// <summary>
    /// Tweens here advance only in Update, by Time.deltaTime or Time.unscaledDeltaTime; DOTween can
    /// also run tweens in LateUpdate, FixedUpdate or on manual update, and this stub has no way to
    /// ask for those.
    /// </summary>
    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Advance();
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// This stub has only these four eases, where DOTween has many more, and Eval uses the OutQuad
    /// curve as its default branch.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCirc, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public float timeScale = 1;
        public TweenCallback onPlay, onComplete, onKill;
        internal object target;
        internal Sequence parent;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease;
        internal bool active = true, playing = true, started, playedOnce, isComplete, delayDone = true, locked, unscaled, autoKill = true;

        internal Tween() { }
        internal abstract bool Startup();
        internal abstract bool Apply(float prev, bool inverse, bool upd);

        public bool IsPlaying() => active && playing;

        public void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete && loops != -1 && !isComplete) DoGoto(duration, loops, false);
            Despawn();
        }

        public void Goto(float to, bool andPlay = false)
        {
            if (active && parent == null && GotoTime(Math.Max(0, to), andPlay, false)) Despawn();
        }

        internal void Despawn()
        {
            if (!active) return;
            active = false;
            onKill?.Invoke();
            if (this is Sequence s) foreach (var i in s.items) i.t?.Despawn();
        }

        internal bool Start()
        {
            if (started) return true;
            started = locked = true;
            return Startup();
        }

        internal bool GotoTime(float to, bool andPlay, bool upd)
        {
            playing = andPlay; delayDone = true; elapsedDelay = delay;
            int k = duration <= 0 ? 1 : (int)Math.Floor(to / duration);
            float p = duration <= 0 ? 0 : to % duration;
            if (loops != -1 && k >= loops) { k = loops; p = duration; }
            else if (p >= duration) p = 0;
            return DoGoto(p, k, upd);
        }

        internal bool DoGoto(float to, int toLoops, bool upd)
        {
            if (!Start()) return true;
            if (!playedOnce && upd) { playedOnce = true; onPlay?.Invoke(); if (!active) return true; }
            float prev = position;
            bool wasComplete = isComplete;
            completedLoops = toLoops;
            if (loops != -1) isComplete = completedLoops == loops;
            position = to > duration ? duration : to > 0 ? to : completedLoops > 0 || isComplete ? duration : 0;
            if (playing) playing = !isComplete;
            bool inverse = loops != 1 && loopType == LoopType.Yoyo && (position < duration ? completedLoops % 2 != 0 : completedLoops % 2 == 0);
            if (Apply(prev, inverse, upd)) return true;
            if (isComplete && !wasComplete) onComplete?.Invoke();
            return autoKill && isComplete;
        }

        internal static float Eval(Ease e, float t, float d)
        {
            if (d <= 0) return 1;
            t /= d;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutCirc: t -= 1; return (float)Math.Sqrt(1 - t * t);
                case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
                default: return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> set;
        internal bool raw;

        internal Tweener() { ease = Ease.OutQuad; }
        internal override bool Startup() { startup?.Invoke(); return true; }

        internal override bool Apply(float prev, bool inverse, bool upd)
        {
            if (target is Object o && !o) return true;
            float p = inverse ? duration - position : position;
            set(raw ? p : Eval(ease, p, duration));
            return false;
        }
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item { internal float pos, end; internal Tween t; internal TweenCallback cb; }
        internal readonly List<Item> items = new List<Item>();
        float lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (!active || locked || t == null || !t.active || t.parent != null || t == this) return this;
            atPosition += t.delay;
            lastInsert = atPosition;
            t.parent = this; t.locked = true; t.autoKill = false;
            if (t.loops == -1) t.loops = 1;
            t.delay = t.elapsedDelay = 0; t.delayDone = true;
            float end = atPosition + t.duration * t.loops;
            items.Add(new Item { pos = atPosition, end = end, t = t });
            duration = Math.Max(duration, end);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (!active || locked || callback == null) return this;
            lastInsert = atPosition;
            items.Add(new Item { pos = atPosition, end = atPosition, cb = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (active && !locked) duration += interval;
            return this;
        }

        internal void PrependInterval(float interval)
        {
            lastInsert = 0;
            duration += interval;
            foreach (var i in items) { i.pos += interval; i.end += interval; }
        }

        internal override bool Startup()
        {
            if (items.Count == 0 && onPlay == null && onComplete == null && onKill == null) return false;
            var sorted = items.OrderBy(i => i.pos).ToList();
            items.Clear(); items.AddRange(sorted);
            return true;
        }

        internal override bool Apply(float prev, bool inverse, bool upd)
        {
            float from = prev, to = position;
            if (ease != Ease.Linear) { from = duration * Eval(ease, from, duration); to = duration * Eval(ease, to, duration); }
            foreach (var i in items)
            {
                if (i.pos > to || (i.pos > 0 ? i.end <= from : i.end < from)) continue;
                if (i.cb != null) { if (upd) i.cb(); }
                else i.t.GotoTime(Math.Max(0, to - i.pos), false, upd);
                if (!active) return true;
            }
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> all = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T t, object target, float duration) where T : Tween
        {
            if (!runner)
            {
                all.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(runner.gameObject);
            }
            t.target = target; t.duration = duration;
            all.Add(t);
            return t;
        }

        internal static TweenerCore<T> Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            var t = new TweenerCore<T> { put = setter };
            t.startup = () => { if (!t.fromSet) t.start = getter(); };
            t.set = e => setter(lerp(t.start, end, e));
            return Add(t, target, duration);
        }

        public static Sequence Sequence() => Add(new Sequence(), null, 0);

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x => setter(v = x), endValue, duration);
        }

        /// <summary>
        /// Only tweens whose target is this exact object are killed, since this stub has no ids;
        /// DOTween's Kill also kills tweens whose id equals the argument.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (!runner) all.Clear();
            var hit = all.Where(t => t.active && t.parent == null && ReferenceEquals(t.target, targetOrId)).ToList();
            foreach (var t in hit) t.Kill(complete);
            return hit.Count;
        }

        internal static void Advance()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            for (int i = 0; i < all.Count; i++)
            {
                var t = all[i];
                if (!t.active || t.parent != null || !t.playing) continue;
                try
                {
                    if (t.target is Object o && !o) { t.Despawn(); continue; }
                    t.locked = true;
                    float d = (t.unscaled ? udt : dt) * t.timeScale;
                    if (Math.Abs(d) < 0.0001f) continue;
                    if (!t.delayDone)
                    {
                        float e = t.elapsedDelay + d;
                        if (e <= t.delay) { t.elapsedDelay = e; continue; }
                        t.elapsedDelay = t.delay; t.delayDone = true; d = e - t.delay;
                    }
                    if (!t.Start()) { t.Despawn(); continue; }
                    float p = t.position;
                    int k = t.completedLoops;
                    if (t.duration <= 0) { p = 0; k = t.loops == -1 ? k + 1 : t.loops; }
                    else
                    {
                        bool wasEnd = p >= t.duration;
                        for (p += d; p >= t.duration && (t.loops == -1 || k < t.loops); k++) p -= t.duration;
                        if (wasEnd) k--;
                        if (t.loops != -1 && k >= t.loops) p = t.duration;
                    }
                    if (t.DoGoto(p, k, true)) t.Despawn();
                }
                catch (Exception e) { Debug.LogException(e); }
            }
            all.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().InsertCallback(delay, callback);
            s.unscaled = ignoreTimeScale;
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.active || t.locked) return t;
            if (t is Sequence s) s.PrependInterval(delay);
            else { t.delay = delay; t.delayDone = delay <= 0; }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tweener
        {
            if (t.active && !t.locked) { t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null && !t.playing && !t.isComplete)
            {
                t.playing = true;
                if (t.playedOnce && t.delayDone) t.onPlay?.Invoke();
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.active && t.parent == null) t.playing = false;
            return t;
        }
    }
}
