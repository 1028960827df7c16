// Stand-in for DOTween (DG.Tweening): the DO shortcut tweens on Transform, Image and CanvasGroup, each targeting the component it animates.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly Func<float, float, float, float> Lf = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector3, Vector3, float, Vector3> Lv = (a, b, t) => a + (b - a) * t;

        static TweenerCore<float> F(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration) =>
            DOTween.Make(target, getter, setter, end, duration, Lf);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, Lv);

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lv);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lv);

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<float> DOMoveX(this Transform target, float endValue, float duration) =>
            F(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration);

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration) =>
            F(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        public static TweenerCore<float> DOScaleX(this Transform target, float endValue, float duration) =>
            F(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);

        /// <summary>
        /// This stub returns a plain Tweener, where DOTween returns a TweenerCore over Quaternion
        /// and Vector3, so From and rotation options cannot be chained here.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode, false);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode, false);

        /// <summary>
        /// The up axis is always Vector3.up, and no axis constraint can be given, where DOTween's
        /// DOLookAt takes both; a target at the transform's own position keeps its current facing.
        /// </summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration) =>
            Rotate(target, false, towards, duration, RotateMode.Fast, true);

        static Tweener Rotate(Transform tr, bool local, Vector3 end, float duration, RotateMode mode, bool lookAt)
        {
            Vector3 s = default, c = default;
            var t = DOTween.Add(new Tweener(), tr, duration);
            t.startup = () =>
            {
                s = (local ? tr.localRotation : tr.rotation).eulerAngles;
                var e = end;
                if (lookAt)
                {
                    var dir = end - tr.position;
                    e = Quaternion.LookRotation(dir == Vector3.zero ? tr.forward : dir, Vector3.up).eulerAngles;
                }
                if (mode == RotateMode.Fast)
                {
                    c = new Vector3(e.x > 360 ? e.x % 360 : e.x, e.y > 360 ? e.y % 360 : e.y, e.z > 360 ? e.z % 360 : e.z) - s;
                    c = new Vector3(Shortest(c.x), Shortest(c.y), Shortest(c.z));
                }
                else c = mode == RotateMode.FastBeyond360 ? e - s : e;
            };
            t.set = f =>
            {
                var q = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(c * f) * Quaternion.Euler(s)
                    : mode == RotateMode.LocalAxisAdd ? Quaternion.Euler(s) * Quaternion.Euler(c * f)
                    : Quaternion.Euler(s + c * f);
                if (local) tr.localRotation = q; else tr.rotation = q;
            };
            return t;
        }

        static float Shortest(float v)
        {
            float a = Math.Abs(v);
            return a > 180 ? (v > 0 ? a - 360 : 360 - a) : v;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            float mag = strength, decay = strength / n, sum = 0;
            var durations = new float[n];
            var offsets = new Vector3[n];
            for (int i = 0; i < n; i++) sum += durations[i] = fadeOut ? duration * (i + 1) / n : duration / n;
            for (int i = 0; i < n; i++) durations[i] *= duration / sum;
            float ang = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0) ang = ang - 180 + UnityEngine.Random.Range(-randomness, randomness);
                float r = ang * Mathf.Deg2Rad;
                offsets[i] = Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), Vector3.up) * new Vector3(mag * (float)Math.Cos(r), mag * (float)Math.Sin(r), 0);
                if (fadeOut) mag -= decay;
            }
            Vector3 start = default;
            var t = DOTween.Add(new Tweener { raw = true }, target, duration);
            t.startup = () => start = target.localPosition;
            t.set = p =>
            {
                int i = 0;
                float acc = 0;
                while (i < n - 1 && p > acc + durations[i]) acc += durations[i++];
                Vector3 a = i == 0 ? start : start + offsets[i - 1];
                var v = a + (start + offsets[i] - a) * Tween.Eval(t.ease, Math.Min(p - acc, durations[i]), durations[i]);
                target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            };
            return t;
        }

        public static TweenerCore<float> DOFade(this Image target, float endValue, float duration) =>
            F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration) =>
            F(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration);

        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration) =>
            F(target, () => target.alpha, x => target.alpha = x, endValue, duration);
    }
}
