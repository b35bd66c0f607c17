// Stand-in for DOTween (DG.Tweening): tweens, sequences, loops and DOTween.Kill. Tweens run on
// the engine's time: Engine.Step advances them each frame, after the coroutines.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum ScrambleMode
    {
        None
    }

    /// <summary>
    /// One lap of duration seconds, played loops times (-1: forever). A tween starts advancing
    /// in the frame after the one it was made in.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStepComplete;
        internal bool killed;
        internal bool begun;
        internal readonly int createdFrame = Engine.frame;
        private double elapsed;
        private int completedLoops;

        /// <summary>
        /// Sets the state for a position (seconds) within a lap.
        /// </summary>
        internal abstract void ApplyAt(float position);

        internal virtual void NewLap(bool forward)
        {
        }

        /// <summary>
        /// Moves the tween on by deltaTime; true when it has finished.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (true)
            {
                bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
                if (elapsed < duration)
                {
                    ApplyAt((float)(backward ? duration - elapsed : elapsed));
                    return false;
                }
                ApplyAt(backward ? 0f : duration);
                completedLoops++;
                if (onStepComplete != null)
                {
                    onStepComplete();
                }
                if (killed || (loops >= 0 && completedLoops >= loops))
                {
                    return true;
                }
                elapsed -= duration;
                NewLap(!(loopType == LoopType.Yoyo && completedLoops % 2 == 1));
                if (duration <= 0f)
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// A tween of one value: begin captures the start value, apply sets the value for a progress
    /// from 0 to 1.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void ApplyAt(float position)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            apply(duration > 0f ? Math.Min(position / duration, 1f) : 1f);
        }
    }

    /// <summary>
    /// Tweens and callbacks placed on a timeline; the sequence drives them.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastStart;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            Add(tween, duration);
            return this;
        }

        /// <summary>
        /// Starts the tween at the same time as the last one appended.
        /// </summary>
        public Sequence Join(Tween tween)
        {
            Add(tween, lastStart);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Item item = new Item();
            item.at = duration;
            item.callback = callback;
            items.Add(item);
            return this;
        }

        private void Add(Tween tween, float at)
        {
            DOTween.playing.Remove(tween);
            Item item = new Item();
            item.at = at;
            item.tween = tween;
            items.Add(item);
            lastStart = at;
            duration = Math.Max(duration, at + tween.duration);
        }

        /// <summary>
        /// Starts each item when the position reaches it; a tween is driven until its end, set to
        /// its end value once, and left alone after that.
        /// </summary>
        internal override void ApplyAt(float position)
        {
            foreach (Item item in items)
            {
                if (item.fired || position < item.at)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    item.fired = true;
                    item.callback();
                    continue;
                }
                float local = position - item.at;
                if (local >= item.tween.duration)
                {
                    item.fired = true;
                    local = item.tween.duration;
                }
                item.tween.ApplyAt(local);
            }
        }

        internal override void NewLap(bool forward)
        {
            foreach (Item item in items)
            {
                item.fired = false;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            playing.Add(sequence);
            return sequence;
        }

        /// <summary>
        /// Kills the playing tweens whose target is targetOrId (complete: set their end state
        /// first); gives back how many.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in playing.ToArray())
            {
                if (!tween.killed && ReferenceEquals(tween.target, targetOrId))
                {
                    if (complete)
                    {
                        tween.ApplyAt(tween.duration);
                    }
                    tween.killed = true;
                    count++;
                }
            }
            playing.RemoveAll(t => t.killed);
            return count;
        }

        internal static Tweener Play(object target, float duration, Action begin, Action<float> apply)
        {
            Tweener tweener = new Tweener(target, duration, begin, apply);
            playing.Add(tweener);
            return tweener;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in playing.ToArray())
            {
                if (tween.killed || tween.createdFrame == Engine.frame)
                {
                    continue;
                }
                if (IsDead(tween.target))
                {
                    tween.killed = true;
                    continue;
                }
                try
                {
                    if (tween.Advance(deltaTime))
                    {
                        tween.killed = true;
                    }
                }
                catch (Exception e)
                {
                    tween.killed = true;
                    Engine.Report(e);
                }
            }
            playing.RemoveAll(t => t.killed);
        }

        internal static void KillAll()
        {
            foreach (Tween tween in playing)
            {
                tween.killed = true;
            }
            playing.Clear();
        }

        /// <summary>
        /// Kills the tweens whose target belongs to a destroyed GameObject.
        /// </summary>
        internal static void KillDead()
        {
            foreach (Tween tween in playing)
            {
                if (IsDead(tween.target))
                {
                    tween.killed = true;
                }
            }
            playing.RemoveAll(t => t.killed);
        }

        private static bool IsDead(object target)
        {
            UnityEngine.Object obj = target as UnityEngine.Object;
            return !(obj is null) && obj == null;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// loops laps (-1: forever); Restart starts each lap from the start value, Yoyo goes
        /// back and forth.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>
        /// Calls action after each lap.
        /// </summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween where it is; a null tween (one never made) is left alone.
        /// </summary>
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.killed = true;
            }
        }
    }
}
