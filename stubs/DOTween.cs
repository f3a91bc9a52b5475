// Stand-in for DOTween (DG.Tweening): the two tweens and the Kill that the game's scripts call, moved on by the
// stand-in engine's frames; a tween stops with its target's object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
    }

    public static class TweenExtensions
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static readonly System.Random random = new System.Random();

        public static void Kill(this Tweener t)
        {
            running.Remove(t);
        }

        // Moves the colour's alpha evenly to endValue.
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return Start(target, duration, p => target.color.a = from + (endValue - from) * p);
        }

        // Moves the position randomly around where it was, within strength, and puts it back at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = target.position;
            return Start(target, duration, p =>
                target.position = from + strength * (p >= 1 ? 0 : (fadeOut ? 1 - p : 1) * (float)(random.NextDouble() * 2 - 1)));
        }

        static Tweener Start(Component target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        internal static void Step()
        {
            foreach (Tweener t in running.ToList())
            {
                t.elapsed += Engine.frameTime;
                bool gone = !Engine.objects.Contains(t.target.gameObject), done = t.elapsed + Engine.near >= t.duration;
                if (!gone)
                {
                    t.apply(done ? 1 : t.elapsed / t.duration);
                }
                if (gone || done)
                {
                    running.Remove(t);
                }
            }
        }
    }
}
