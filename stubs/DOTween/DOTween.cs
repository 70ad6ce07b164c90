// Stand-in for DOTween (DG.Tweening): tweens move their values on the frame clock (unscaled with
// SetUpdate(true)) with the eases the game names, delays, loops, sequences, OnComplete, Kill and
// IsPlaying. They are advanced by a hidden updater object, as DOTween does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, OutBack, InOutElastic }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal bool unscaled, active = true, started, complete, nested;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        /// <summary>Captures start values when the tween begins.</summary>
        internal virtual void Begin() { }
        /// <summary>Applies progress 0..1 within one loop.</summary>
        internal abstract void Apply(float t);

        /// <summary>Moves local time to `time` (delay excluded) and returns true on completion.</summary>
        internal bool Goto(float time)
        {
            if (!started) { started = true; Begin(); }
            if (duration <= 0) { Apply(1); return loops >= 0; }
            while (loops < 0 || loopsDone < loops)
            {
                float local = time - loopsDone * duration;
                if (local < duration) { Apply(local / duration); return false; }
                Apply(1);
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) break;
                Restart();
            }
            return true;
        }

        internal virtual void Restart() { }

        internal void Advance(float dt)
        {
            if (!active || complete) return;
            elapsed += dt;
            if (elapsed < delay) return;
            if (Goto(elapsed - delay)) Complete();
        }

        internal void Complete()
        {
            complete = true;
            active = false;
            onComplete?.Invoke();
        }

        /// <summary>
        /// Kill takes no complete flag, unlike DOTween's Kill(bool complete), so a killed tween is
        /// never jumped to its end and its OnComplete does not fire.
        /// </summary>
        public void Kill() { active = false; }

        public bool IsPlaying() => active && !complete;
        public Tween Play() => this;
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }
        internal override void Begin() => begin();
        internal override void Apply(float t) => apply(Eases.Evaluate(ease, t));
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            t.nested = true;
            items.Add((duration, t));
            duration += t.delay + t.duration * Math.Max(1, t.loops);
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        /// <summary>
        /// The sequence's own ease is never applied here: progress maps linearly onto its timeline,
        /// whereas DOTween eases a whole sequence that was given SetEase. The Linear default set in
        /// the constructor makes the usual case match.
        /// </summary>
        internal override void Apply(float t)
        {
            float time = t * duration;
            foreach (var (at, tween) in items)
                if (time >= at) tween.Goto(Math.Max(0, time - at - tween.delay));
        }

        internal override void Restart()
        {
            // Back to front, so the first tween's start value is the one left standing.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween.loopsDone = 0;
                if (items[i].tween.started) items[i].tween.Apply(0);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject updater;

        internal static T Add<T>(T t) where T : Tween
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                updater.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        public static Sequence Sequence() => Add(new Sequence());

        internal static void Update()
        {
            foreach (var t in tweens.ToList())
                t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Clear() => tweens.Clear();

        internal static Tweener To(float duration, Action begin, Action<float> apply) => Add(new Tweener(duration, begin, apply));
    }

    /// <summary>The hidden object that advances every tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update();
        void OnDestroy() => DOTween.Clear();
    }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1;
                    return u * u * ((s + 1) * u + s) + 1;
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return t;
                    double p = 0.45, q = p / 4, k = t * 2 - 1;
                    return k < 0
                        ? (float)(-0.5 * Math.Pow(2, 10 * k) * Math.Sin((k - q) * 2 * Math.PI / p))
                        : (float)(Math.Pow(2, -10 * k) * Math.Sin((k - q) * 2 * Math.PI / p) * 0.5 + 1);
                default: return t * (2 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(float duration, Func<float> get, Action<float> set, float end)
        {
            float start = 0;
            return DOTween.To(duration, () => start = get(), p => set(start + (end - start) * p));
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            Float(duration, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), endValue);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Float(duration, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), endValue);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.To(duration, () => start = t.localScale, p => t.localScale = Vector3.Lerp(start, endValue, p));
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero, delta = Vector3.zero;
            return DOTween.To(duration, () =>
            {
                start = t.eulerAngles;
                delta = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
            }, p => t.rotation = Quaternion.Euler(start + delta * p));
        }

        static float Shortest(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        /// <summary>Moves along straight segments through the points at constant speed.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration)
        {
            var points = new List<Vector3>();
            // SetEase(Ease.Linear) gives paths constant speed by default here, while DOTween gives
            // DOPath its default ease (OutQuad) unless one is set.
            return DOTween.To(duration, () => { points.Clear(); points.Add(t.position); points.AddRange(path); }, p =>
            {
                float total = 0;
                for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
                float left = total * p;
                for (int i = 1; i < points.Count; i++)
                {
                    float seg = Vector3.Distance(points[i - 1], points[i]);
                    if (left <= seg && seg > 0) { t.position = Vector3.Lerp(points[i - 1], points[i], left / seg); return; }
                    left -= seg;
                }
                t.position = points[points.Count - 1];
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Float(duration, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), endValue);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            Float(duration, () => g.alpha, v => g.alpha = v, endValue);
    }
}
