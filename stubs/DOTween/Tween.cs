// Stand-in for DOTween's tweens and sequences (DG.Tweening); a plain replacement that moves values over game time.
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Five eases only; DOTween's Ease also has sine, cubic, elastic, bounce and more, which have
    /// no counterpart here.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    /// <summary>A value change over time; ticked by DOTween from the engine's Frame event.</summary>
    public abstract class Tween
    {
        internal const float Epsilon = 0.00001f;

        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal int loopsDone;
        internal bool speedBased;
        internal bool independentUpdate;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool finished;

        internal virtual void Begin() { }

        internal virtual void Apply(float progress) { }

        internal virtual float Distance() { return 1f; }

        internal bool TargetGone()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return target != null && unityObject == null;
        }

        internal void StartIfNeeded()
        {
            if (started) return;
            started = true;
            if (speedBased) duration = duration > 0 ? Distance() / duration : 0;
            Begin();
        }

        /// <summary>Moves on by dt; returns the time left over once the tween has ended.</summary>
        internal virtual float Advance(float dt)
        {
            StartIfNeeded();
            elapsed += dt;
            // A loop always starts over from the start value taken once in Begin; DOTween's Yoyo
            // and Incremental loop types have no counterpart here.
            while (duration > 0 && elapsed >= duration - Epsilon && (loops < 0 || loopsDone < loops - 1))
            {
                elapsed -= duration;
                loopsDone++;
            }
            if (duration > 0 && elapsed < duration - Epsilon)
            {
                Apply(Eased(elapsed / duration));
                return 0;
            }
            float left = elapsed - duration;
            Complete();
            return left < 0 ? 0 : left;
        }

        /// <summary>Jumps to the end value and runs OnComplete.</summary>
        internal virtual void Complete()
        {
            if (finished) return;
            StartIfNeeded();
            Apply(1f);
            finished = true;
            if (onComplete != null) onComplete();
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default: return t * (2 - t);
            }
        }
    }

    /// <summary>A tween of one value on one target.</summary>
    public class Tweener : Tween
    {
        internal System.Action begin;
        internal System.Action<float> apply;
        internal System.Func<float> distance;

        internal override void Begin() { if (begin != null) begin(); }

        internal override void Apply(float progress) { apply(progress); }

        internal override float Distance() { return distance != null ? distance() : 1f; }
    }

    /// <summary>Plays its tweens one after another.</summary>
    public class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        private int index;

        /// <summary>
        /// Append is the only way to build a sequence here; DOTween's Sequence also offers Join,
        /// Insert, Prepend, AppendInterval and AppendCallback.
        /// </summary>
        public Sequence Append(Tween tween)
        {
            DOTween.Detach(tween);
            items.Add(tween);
            return this;
        }

        internal override float Advance(float dt)
        {
            started = true;
            while (index < items.Count)
            {
                Tween item = items[index];
                if (item.TargetGone())
                {
                    // A sequence whose tween lost its target is dropped, without OnComplete.
                    finished = true;
                    return 0;
                }
                dt = item.Advance(dt);
                if (finished || !item.finished) return 0;
                index++;
            }
            Complete();
            return dt;
        }

        internal override void Complete()
        {
            if (finished) return;
            started = true;
            for (; index < items.Count; index++) if (!items[index].TargetGone()) items[index].Complete();
            finished = true;
            if (onComplete != null) onComplete();
        }
    }
}
