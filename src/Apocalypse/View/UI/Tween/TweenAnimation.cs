/*
 * Builds frame-driven tweens as UniRx streams. A shared timer emits eased progress once per frame,
 * and each public tween maps that progress onto a vector, a Bézier point, a color or a float.
 * Progress is measured from the moment a tween method is called, not from subscription. The stream
 * ends after the first frame whose raw progress exceeds 1. The extension class binds these streams
 * to Image and CanvasGroup properties, reads the starting values at call time and returns the
 * subscription handle.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Utils;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.UI.Tween
{
    public static class TweenAnimation
    {
        private static IObservable<float> TweenTimeAsObservable(float duration, Easing easing = null)
        {
            // A null easing falls back to Linear, so t passes through unchanged.
            easing = easing ?? Easing.Linear;

            // This is captured when the method runs, so a stream subscribed later starts already
            // partway through.
            float startTime = Time.time;

            return Observable.EveryUpdate()
                .Select(_ => (Time.time - startTime) / duration)
                .TakeWhileInclusive(t => t <= 1)
                .Select(t => easing.Evaluate(t));
        }

        public static IObservable<Vector3> TweenVector3(Vector3 start, Vector3 direction, float distance, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(t =>
                {
                    // The direction is not normalized, so the total travel is its length times
                    // distance. For example, start (0,0,0), direction (1,0,0), distance 5 and t
                    // 0.4 give (2,0,0).
                    float p = t * distance;
                    return new Vector3(start.x + direction.x * p, start.y + direction.y * p, start.z + direction.z * p);
                });
        }

        public static IObservable<Vector3> TweenVector3(Vector3 start, Vector3 end, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(t =>
                    new Vector3((start.x * (1 - t)) + (end.x * t),
                        (start.y * (1 - t)) + (end.y * t),
                        (start.z * (1 - t)) + (end.z * t)));
        }

        public static IObservable<Vector3> TweenBezierVector3(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(t => p0.GetBezierValue(p1, p2, p3, t));
        }

        public static IObservable<Vector3> TweenBezierVector3(Vector3 p0, Vector3 p1, Vector3 p2, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(t => p0.GetBezierValue(p1, p2, t));
        }

        public static IObservable<Vector2> TweenVector2(Vector2 start, Vector2 direction, float distance, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(t =>
                {
                    float p = t * distance;
                    return new Vector2(start.x + direction.x * p, start.y + direction.y * p);
                });
        }

        public static IObservable<Color> TweenColor(Color start, Color end, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(p => Color.Lerp(start, end, p));
        }

        public static IObservable<float> TweenFloat(float start, float end, float duration, Easing easing = null)
        {
            return TweenTimeAsObservable(duration, easing)
                .Select(p => start + p * (end - start));
        }

        /// <summary>
        /// Wraps a progress-to-progress function. The presets take input 0..1, and Change and
        /// Duration are both 1, so each preset reduces to its plain formula.
        /// </summary>
        public class Easing
        {
            private const float Start = 0.0f;
            private const float Change = 1.0f;
            private const float Duration = 1.0f;

            private readonly System.Func<float, float> _func;

            public Easing(System.Func<float, float> func)
            {
                _func = func;
            }

            public float Evaluate(float time)
            {
                return _func(time);
            }

            public static readonly Easing Linear = new Easing(
                time => Change * time / Duration);

            public static readonly Easing CubicInOut = new Easing(
                time =>
                {
                    // Doubling time splits the curve. The first half is 0.5·t³ and the second half
                    // is 0.5·((t−2)³+2), so t 0.25 gives 0.0625 and t 0.75 gives 0.9375.
                    time /= Duration / 2;
                    if (time < 1) return Change / 2 * time * time * time;
                    time -= 2;
                    return Change / 2 * (time * time * time + 2);
                });

            public static readonly Easing QuinticOut = new Easing(
                time =>
                {
                    time /= Duration;
                    // The curve is (t−1)^5 + 1, so t 0.5 already gives 0.96875 and most of the
                    // motion happens early.
                    time--;
                    return Change * (time * time * time * time * time + 1);
                });

            public static readonly Easing QuadOut = new Easing(
                time =>
                {
                    time /= Duration;
                    return -Change * time * (time - 2);
                });

            public static readonly Easing ExpoOut = new Easing(
                time => Change * (-Mathf.Pow(2, -10 * time / Duration) + 1));

            public static readonly Easing SinOut = new Easing(
                time => Change * Mathf.Sin(time / Duration * (Mathf.PI / 2)));

            public static readonly Easing CubicIn = new Easing(
                time =>
                {
                    time /= Duration;
                    return Change * time * time * time;
                });

            public static readonly Easing SinIn = new Easing(
                time => -Change * Mathf.Cos(time / Duration * (Mathf.PI / 2)) + Change);
        }

        /// <summary>
        /// Forwards every value and completes the outer stream right after the first value that
        /// fails the predicate, so that value is still delivered.
        /// </summary>
        private static IObservable<TSource> TakeWhileInclusive<TSource>(this IObservable<TSource> source, System.Func<TSource, bool> predicate)
        {
            return Observable.Create<TSource>(o => source.Subscribe(x =>
            {
                o.OnNext(x);
                if (!predicate(x)) o.OnCompleted();
            }));
        }
    }

    public static class TweenAnimationExtensions
    {
        public static System.IDisposable TweenColor(this Image image, Color color, float duration, TweenAnimation.Easing easing = null)
        {
            Color startColor = image.color;

            return TweenAnimation.TweenColor(startColor, color, duration, easing)
                .ProfiledSubscribe(c => { image.color = c; }, "Image.TweenColor");
        }

        /// <summary>
        /// Only alpha animates. The RGB captured at call time is rewritten every frame, and the
        /// default target alpha of 0 fades the image out.
        /// </summary>
        public static System.IDisposable TweenAlpha(this Image image, float duration, float alpha = 0, TweenAnimation.Easing easing = null)
        {
            Color startColor = image.color;

            return TweenAnimation.TweenFloat(startColor.a, alpha, duration, easing)
                .ProfiledSubscribe(p => { image.color = new Color(startColor.r, startColor.g, startColor.b, p); },
                    "Image.TweenAlpha");
        }

        public static System.IDisposable TweenFadeOut(this CanvasGroup canvas, float duration, TweenAnimation.Easing easing = null)
        {
            float startAlpha = canvas.alpha;

            return TweenAnimation.TweenFloat(startAlpha, 0, duration, easing)
                .ProfiledSubscribe(p => { canvas.alpha = p; }, "CanvasGroup.TweenFadeOut");
        }

        /// <summary>
        /// Rises from the current alpha to alpha over flashDuration with the given easing. It then
        /// falls to 0 over the rest of duration with Linear easing, so duration 1 and flashDuration
        /// 0.2 give 0.2s up and 0.8s down.
        /// </summary>
        public static System.IDisposable TweenFlash(this Image image, float duration, float flashDuration, float alpha = 1.0f, TweenAnimation.Easing easing = null)
        {
            Color startColor = image.color;

            return TweenAnimation.TweenFloat(startColor.a, alpha, flashDuration, easing)
                .Concat(Observable.Defer(() => TweenAnimation.TweenFloat(alpha, 0, duration - flashDuration)))
                .ProfiledSubscribe(a => { image.color = new Color(startColor.r, startColor.g, startColor.b, a); },
                    "Image.TweenFlash");
        }
    }
}
