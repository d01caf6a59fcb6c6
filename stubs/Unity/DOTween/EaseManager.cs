// Stand-in for DOTween's EaseManager (DG.Tweening.Core.Easing): the ease curves, on normalized time.
// The Flash eases are approximated by the matching Quad curves.
using System;
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        public static float Evaluate(Ease ease, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0 || time >= duration) return 1f;
            if (time <= 0) return 0f;
            float t = time / duration, s = overshootOrAmplitude;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: case Ease.InFlash: return In(t, 2);
                case Ease.InOutQuad: case Ease.InOutFlash: case Ease.Flash: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return Mathf.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                {
                    float s2 = s * 1.525f, u = 2 * t;
                    if (u < 1) return u * u * ((s2 + 1) * u - s2) / 2;
                    u -= 2;
                    return (u * u * ((s2 + 1) * u + s2) + 2) / 2;
                }
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                case Ease.InElastic: case Ease.OutElastic: case Ease.InOutElastic:
                    return Elastic(ease, t, s, period / duration);
                // Ease.INTERNAL_Custom and Ease.Unset land here and get the OutQuad curve;
                // DOTween's own Evaluate takes a custom ease function and calls it for
                // INTERNAL_Custom.
                default: return Out(t, 2);
            }
        }

        private static float In(float t, int n) => Mathf.Pow(t, n);
        private static float Out(float t, int n) => 1 - Mathf.Pow(1 - t, n);
        private static float InOut(float t, int n) => t < 0.5f ? Mathf.Pow(2, n - 1) * Mathf.Pow(t, n) : 1 - Mathf.Pow(2 - 2 * t, n) / 2;

        private static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        // a: amplitude (at least 1), p: period as a fraction of the duration.
        private static float Elastic(Ease ease, float t, float a, float p)
        {
            if (p <= 0) p = ease == Ease.InOutElastic ? 0.45f : 0.3f;
            float s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / (2 * Mathf.PI) * (float)Math.Asin(1 / a);
            float Wave(float u) => a * Mathf.Pow(2, -10 * Mathf.Abs(u)) * Mathf.Sin((u - s) * 2 * Mathf.PI / p);
            if (ease == Ease.InElastic) return -Wave(t - 1);
            if (ease == Ease.OutElastic) return Wave(t) + 1;
            float v = 2 * t - 1;
            return v < 0 ? -Wave(v) / 2 : Wave(v) / 2 + 1;
        }
    }
}
