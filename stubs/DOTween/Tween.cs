// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences, advanced by the stand-in player in scaled time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these four of DOTween's eases exist in this stub, and Eval treats any value that is not
    /// Linear, OutBack or OutBounce as OutQuad.
    /// </summary>
    public enum Ease { OutQuad, Linear, OutBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum ScrambleMode { None, Numerals }

    public static class DOTween
    {
        // Top-level tweens; nested ones are driven by their sequence.
        internal static readonly List<Tween> All = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            All.Add(tween);
            return tween;
        }

        /// <summary>
        /// Each tween moves by the same scaled deltaTime here, while DOTween can also drive tweens
        /// on unscaled time.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            if (deltaTime <= 0)
            {
                return;
            }
            foreach (Tween tween in All.ToArray())
            {
                if (tween.killed)
                {
                    continue;
                }
                if (tween.TargetGone)
                {
                    tween.Kill();
                }
                else if (tween.playing)
                {
                    tween.Advance(deltaTime);
                }
            }
            All.RemoveAll(t => t.killed);
        }

        internal static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                {
                    // Overshoots by about a tenth before settling.
                    float u = t - 1;
                    return 1 + u * u * (2.70158f * u + 1.70158f);
                }
                case Ease.OutBounce:
                {
                    // A fall, then bounces of 1/4, 1/16 and 1/64 of the height under the same gravity.
                    const float fall = 1 / 2.75f;
                    if (t < fall)
                    {
                        return t * t / (fall * fall);
                    }
                    t -= fall;
                    float height = 1, width = 2 * fall;
                    for (int k = 1; k <= 3; k++)
                    {
                        height /= 4;
                        width /= 2;
                        if (t < width || k == 3)
                        {
                            float x = (t - width / 2) / fall;
                            return 1 - height + x * x;
                        }
                        t -= width;
                    }
                    return 1;
                }
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback onRewind;
        internal UnityEngine.Object target;
        internal Ease ease = Ease.OutQuad;
        internal LoopType loopType;
        internal int loops = 1;
        internal float delay, position;
        internal bool autoKill = true, playing = true, backwards, killed, started;

        // One loop, without the delay.
        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + Duration * loops; }
        }

        internal bool TargetGone
        {
            get { return (object)target != null && target == null; }
        }

        // Shows the tween at local time b of one loop, coming from a; callbacks fire only when `fire`.
        internal abstract void Render(float a, float b, bool fire);

        internal void MoveTo(float pos, bool fire)
        {
            float old = position;
            position = pos;
            if (pos < delay && !started)
            {
                return;
            }
            float d = Duration;
            float e0 = Math.Max(0, old - delay), e1 = Math.Max(0, pos - delay);
            int n0 = LoopOf(e0, d), n1 = LoopOf(e1, d);
            float r0 = Math.Min(e0 - n0 * d, d), r1 = Math.Min(e1 - n1 * d, d);
            while (fire && n0 != n1)
            {
                int dir = n1 > n0 ? 1 : -1;
                float edge = Local(n0, dir > 0 ? d : 0, d);
                Render(Local(n0, r0, d), edge, true);
                n0 += dir;
                r0 = dir > 0 ? 0 : d;
                if (Local(n0, r0, d) != edge)
                {
                    Render(edge, Local(n0, r0, d), false);
                }
            }
            Render(Local(n0, r0, d), Local(n1, r1, d), fire);
        }

        int LoopOf(float elapsed, float d)
        {
            if (d <= 0)
            {
                return 0;
            }
            int n = (int)(elapsed / d);
            return loops < 0 ? n : Math.Min(n, loops - 1);
        }

        float Local(int loop, float raw, float d)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? d - raw : raw;
        }

        internal void Advance(float deltaTime)
        {
            float full = FullDuration;
            if (!backwards && position + deltaTime >= full)
            {
                MoveTo(full, true);
                playing = false;
                onComplete?.Invoke();
                if (autoKill && !playing)
                {
                    Kill();
                }
            }
            else if (backwards && position - deltaTime <= 0)
            {
                MoveTo(0, true);
                playing = false;
                onRewind?.Invoke();
            }
            else
            {
                MoveTo(backwards ? position - deltaTime : position + deltaTime, true);
            }
        }

        internal void Kill()
        {
            killed = true;
            playing = false;
        }

        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (killed)
            {
                return;
            }
            if (changeDelayTo >= 0)
            {
                delay = changeDelayTo;
            }
            MoveTo(includeDelay ? 0 : delay, false);
            backwards = false;
            playing = true;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (killed)
            {
                return;
            }
            MoveTo(includeDelay ? 0 : delay, false);
            playing = false;
            backwards = false;
            onRewind?.Invoke();
        }

        public void Complete()
        {
            if (killed || loops < 0 || IsComplete())
            {
                return;
            }
            MoveTo(FullDuration, true);
            playing = false;
            backwards = false;
            onComplete?.Invoke();
            if (autoKill && !playing)
            {
                Kill();
            }
        }

        public void PlayForward()
        {
            if (!killed)
            {
                backwards = false;
                playing = position < FullDuration;
            }
        }

        public void PlayBackwards()
        {
            if (!killed)
            {
                backwards = true;
                playing = position > 0;
            }
        }

        public bool IsPlaying()
        {
            return playing && !killed;
        }

        public bool IsBackwards()
        {
            return backwards;
        }

        public bool IsComplete()
        {
            return !killed && loops >= 0 && position >= FullDuration;
        }
    }

    // Moves a few floats of its target from a start to an end value (read when it first starts).
    public sealed class Tweener : Tween
    {
        readonly float duration;
        readonly Func<float[]> get;
        readonly Action<float[]> set;
        readonly Func<float[], float[]> end;
        float[] from, to;

        internal Tweener(UnityEngine.Object target, float duration, Func<float[]> get, Action<float[]> set, Func<float[], float[]> end)
        {
            this.target = target;
            this.duration = duration;
            this.get = get;
            this.set = set;
            this.end = end;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        // The target jumps to the given value now and tweens back to where it was.
        internal void MakeFrom()
        {
            to = get();
            from = end(to);
            started = true;
            if (!TargetGone)
            {
                set(from);
            }
        }

        internal override void Render(float a, float b, bool fire)
        {
            if (TargetGone)
            {
                return;
            }
            if (!started)
            {
                from = get();
                to = end(from);
                started = true;
            }
            float t = duration > 0 ? DOTween.Eval(ease, b / duration) : 1;
            float[] value = new float[from.Length];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = from[i] + (to[i] - from[i]) * t;
            }
            set(value);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float length;

        internal Sequence()
        {
        }

        internal override float Duration
        {
            get { return length; }
        }

        public Sequence Append(Tween tween)
        {
            return Insert(length, tween);
        }

        /// <summary>
        /// This stub never refuses an insert: DOTween rejects adding elements to a sequence that
        /// has already started or is nested, while here the tween is simply added and the length
        /// grows.
        /// </summary>
        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.All.Remove(tween);
            items.Add((atPosition, tween, null));
            length = Math.Max(length, atPosition + tween.FullDuration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((length, null, callback));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            length += interval;
            return this;
        }

        internal override void Render(float a, float b, bool fire)
        {
            started = true;
            bool forward = b >= a;
            for (int k = 0; k < items.Count; k++)
            {
                var (at, tween, callback) = items[forward ? k : items.Count - 1 - k];
                if (callback != null)
                {
                    bool passed = forward ? at <= b && (at > a || at == 0 && a == 0) : at >= b && at < a;
                    if (fire && passed)
                    {
                        callback();
                    }
                }
                else
                {
                    float local = Math.Clamp(b - at, 0, tween.FullDuration);
                    if (local != tween.position)
                    {
                        tween.MoveTo(local, fire);
                    }
                }
            }
        }
    }
}
