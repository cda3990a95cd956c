// Replacement for DOTween (DG.Tweening), written for this project: only the calls that src/ makes.
// Each tween sets its value every frame, from its start to its end value over its duration in frame
// time, and ends exactly on the end value. A hidden object kept across scene loads advances them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static TweenRunner runner;

        public static void To(Action<float> setter, float from, float to, float duration)
        {
            Play(t => setter(Lerp(from, to, t)), duration);
        }

        /// <summary>
        /// Exactly b when t is 1.
        /// </summary>
        internal static float Lerp(float a, float b, float t) => a * (1 - t) + b * t;

        /// <summary>
        /// apply takes the tween's progress, from 0 to 1.
        /// </summary>
        internal static void Play(Action<float> apply, float duration)
        {
            if (runner == null)
            {
                var host = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(host);
                runner = host.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(new Tween { apply = apply, duration = duration });
        }
    }

    class Tween
    {
        internal Action<float> apply;
        internal float duration, elapsed;
    }

    class TweenRunner : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (var tween in tweens.ToList())
            {
                tween.elapsed += Time.deltaTime;
                float progress = tween.elapsed < tween.duration ? tween.elapsed / tween.duration : 1f;
                tween.apply(progress);
                if (progress >= 1f)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            DOTween.Play(t => target.position = start * (1 - t) + endValue * t, duration);
        }

        public static void DOColor(this Material target, Color endValue, float duration)
        {
            Fade(target.color, endValue, duration, c => target.color = c);
        }

        public static void DOColor(this Light target, Color endValue, float duration)
        {
            Fade(target.color, endValue, duration, c => target.color = c);
        }

        static void Fade(Color start, Color end, float duration, Action<Color> set)
        {
            DOTween.Play(t => set(new Color(DOTween.Lerp(start.r, end.r, t), DOTween.Lerp(start.g, end.g, t), DOTween.Lerp(start.b, end.b, t), DOTween.Lerp(start.a, end.a, t))), duration);
        }
    }
}
