// Stand-in for DOTween's static manager and tween settings (DG.Tweening); a plain replacement ticked by the engine's frames.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        /// <summary>
        /// Kills the running tweens whose own target is target (a shortcut tween's target is the
        /// component it tweens; a sequence has one only through SetTarget, and the tweens inside a
        /// sequence are not reached). complete=true first jumps them to their end and runs OnComplete.
        /// </summary>
        public static int Kill(object target, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in active.ToArray())
            {
                if (tween.finished || tween.TargetGone()) continue;
                if (tween.target == null || !ReferenceEquals(tween.target, target)) continue;
                if (complete) tween.Complete();
                tween.finished = true;
                count++;
            }
            active.RemoveAll(t => t.finished);
            return count;
        }

        internal static Tweener Make(object target, float duration, System.Action begin, System.Action<float> apply)
        {
            Tweener tweener = new Tweener();
            tweener.target = target;
            tweener.duration = duration;
            tweener.begin = begin;
            tweener.apply = apply;
            Add(tweener);
            return tweener;
        }

        internal static void Detach(Tween tween)
        {
            active.Remove(tween);
        }

        private static void Add(Tween tween)
        {
            active.Add(tween);
            // Leaves exactly one subscription, also after an Engine.Reset that cleared the event.
            Engine.Frame -= Tick;
            Engine.Frame += Tick;
        }

        private static void Tick(float deltaTime)
        {
            foreach (Tween tween in active.ToArray())
            {
                if (tween.finished) continue;
                if (tween.TargetGone())
                {
                    tween.finished = true;
                    continue;
                }
                tween.Advance(tween.independentUpdate ? Time.unscaledDeltaTime : deltaTime);
            }
            active.RemoveAll(t => t.finished);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetTarget<T>(this T tween, object target) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>true: the tween runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.independentUpdate = isIndependentUpdate;
            return tween;
        }

        /// <summary>The duration becomes a speed: units per second (characters per second for DOText).</summary>
        public static T SetSpeedBased<T>(this T tween) where T : Tween
        {
            tween.speedBased = true;
            return tween;
        }

        /// <summary>-1 loops forever; each loop restarts from the start value.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops == 0 ? 1 : loops;
            return tween;
        }
    }
}
