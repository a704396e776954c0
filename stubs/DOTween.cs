// Stand-in for DOTween: the tweens and sequences the scripts call. A tween moves its target over its duration in
// scaled time, then calls OnComplete; punch tweens end where they began. Eases are taken as linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }
    public enum LoopType { Yoyo }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();
        internal float duration, delay;
        float time;
        int loops = 1;
        readonly Func<Action<float>> begin;
        Action<float> progress;
        Action complete;

        // begin reads the start value when the tween starts and gives the setter of its progress, 0 to 1
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            all.Add(this);
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween SetEase(Ease ease) => this;

        // loops: -1 for ever; every second loop runs backwards (Yoyo)
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            complete = action;
            return this;
        }

        public void Kill() => all.Remove(this);

        internal virtual void Goto(float t)
        {
            progress ??= begin();
            progress(duration > 0f ? Math.Min(t / duration, 1f) : 1f);
        }

        internal static void Tick(float deltaTime)
        {
            foreach(Tween tween in all.ToArray())
            {
                if(all.Contains(tween)) tween.Step(deltaTime);
            }
        }

        void Step(float deltaTime)
        {
            time += deltaTime;
            float t = time - delay;
            if(t < 0f) return;
            int done = duration > 0f ? (int)(t / duration) : int.MaxValue;
            if(loops >= 0 && done >= loops)
            {
                Goto(loops % 2 == 0 ? 0f : duration);
                Kill();
                complete?.Invoke();
                return;
            }
            t -= done * duration;
            Goto(done % 2 == 1 ? duration - t : t);
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float last;

        internal Sequence() : base(0f, null) { }

        public Sequence Append(Tween tween)
        {
            last = duration;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            tween.Kill();
            items.Add((last, tween));
            duration = Math.Max(duration, last + tween.delay + tween.duration);
            return this;
        }

        internal override void Goto(float t)
        {
            foreach((float at, Tween tween) in items)
            {
                if(t >= at + tween.delay) tween.Goto(t - at - tween.delay);
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        static Tween To(Func<float> get, Action<float> set, float end, float duration) =>
            new Tween(duration, () => { float a = get(); return p => set(a + (end - a) * p); });

        static Tween To(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            new Tween(duration, () => { Vector3 a = get(); return p => set(a + (end - a) * p); });

        static Tween To(Func<Color> get, Action<Color> set, Color end, float duration) =>
            new Tween(duration, () => { Color a = get(); return p => set(new Color(a.r + (end.r - a.r) * p, a.g + (end.g - a.g) * p, a.b + (end.b - a.b) * p, a.a + (end.a - a.a) * p)); });

        static Tween Punch(Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato) =>
            new Tween(duration, () => { Vector3 a = get(); return p => set(a + punch * ((float)Math.Sin(p * Math.PI * vibrato) * (1f - p))); });

        public static Tween DOMoveX(this Transform t, float x, float duration) => To(() => t.position.x, v => t.position = t.position with { x = v }, x, duration);
        public static Tween DOMoveY(this Transform t, float y, float duration) => To(() => t.position.y, v => t.position = t.position with { y = v }, y, duration);
        public static Tween DOMoveZ(this Transform t, float z, float duration) => To(() => t.position.z, v => t.position = t.position with { z = v }, z, duration);
        public static Tween DOLocalMove(this Transform t, Vector3 to, float duration) => To(() => t.localPosition, v => t.localPosition = v, to, duration);
        public static Tween DOScale(this Transform t, Vector3 to, float duration) => To(() => t.localScale, v => t.localScale = v, to, duration);
        public static Tween DOScale(this Transform t, float to, float duration) => t.DOScale(new Vector3(to, to, to), duration);
        /// <summary>
        /// elasticity is ignored in this stub; DOTween uses it for how far the punch swings back
        /// past its start.
        /// </summary>
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) => Punch(() => t.localScale, v => t.localScale = v, punch, duration, vibrato);
        public static Tween DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) => Punch(() => t.eulerAngles, v => t.eulerAngles = v, punch, duration, vibrato);
        public static Tween DOFillAmount(this Image image, float to, float duration) => To(() => image.fillAmount, v => image.fillAmount = v, to, duration);
        public static Tween DOFade(this Graphic g, float to, float duration) => To(() => g.color.a, v => g.color = g.color with { a = v }, to, duration);
        public static Tween DOColor(this Graphic g, Color to, float duration) => To(() => g.color, v => g.color = v, to, duration);
        public static Tween DOFloat(this Material m, float to, string property, float duration) => To(() => m.floats.GetValueOrDefault(property), v => m.floats[property] = v, to, duration);
        public static Tween DOColor(this Material m, Color to, string property, float duration) => To(() => m.colors.GetValueOrDefault(property), v => m.colors[property] = v, to, duration);
    }
}
