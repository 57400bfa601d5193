// Stand-in for DOTween (DG.Tweening), the tweening kit: a small working replacement with only the
// members the game calls. Tweens advance each frame on game time (unscaled with SetUpdate(true))
// and set their targets.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutQuad }

    public enum LoopType { Yoyo }

    public delegate void TweenCallback();

    public class Tween
    {
        internal readonly object target;
        internal object id;
        readonly float duration;
        /// <summary>Reads the start value when the tween begins and returns the setter of progress 0..1.</summary>
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        bool endless, unscaled;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete, onKill;

        internal Tween(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        /// <summary>-1 loops back and forth until killed.</summary>
        public Tween SetLoops(int loops, LoopType loopType) { endless = loops < 0; return this; }
        public Tween SetId(object id) { this.id = id; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween OnKill(TweenCallback action) { onKill = action; return this; }
        public Tween Play() { return this; }

        void Set(float t)
        {
            if (apply == null) apply = begin();
            apply(ease == Ease.InOutQuad ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : 1 - (1 - t) * (1 - t));
        }

        /// <summary>True once it has ended.</summary>
        internal bool Advance(float deltaTime, float unscaledDeltaTime)
        {
            elapsed += unscaled ? unscaledDeltaTime : deltaTime;
            if (elapsed < delay) return false;
            float t = duration > 0 ? (elapsed - delay) / duration : 1;
            // Only a negative loop count is kept, so a positive count plays once in this stub,
            // unlike DOTween, which repeats it that many times.
            if (endless)
            {
                t %= 2;
                Set(t > 1 ? 2 - t : t);
                return false;
            }
            Set(Math.Min(t, 1));
            return t >= 1;
        }

        internal void End(bool complete)
        {
            if (complete)
            {
                Set(1);
                if (onComplete != null) onComplete();
            }
            if (onKill != null) onKill();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        internal static Tween Add(object target, float duration, Func<Action<float>> begin)
        {
            var tween = new Tween(target, duration, begin);
            Tweens.Add(tween);
            return tween;
        }

        public static Tween To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, duration, () => t => setter(startValue + (endValue - startValue) * t));
        }

        /// <summary>
        /// Matches only the id given with SetId, unlike DOTween, whose Kill also accepts a target
        /// and kills the tweens on it.
        /// </summary>
        public static void Kill(object id, bool complete = false) { Kill(t => Equals(t.id, id), complete); }

        internal static void Kill(Predicate<Tween> match, bool complete)
        {
            foreach (Tween tween in Tweens.FindAll(match))
            {
                Tweens.Remove(tween);
                tween.End(complete);
            }
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in Tweens.ToArray())
            {
                if (Tweens.Contains(tween) && tween.Advance(deltaTime, unscaledDeltaTime))
                {
                    Tweens.Remove(tween);
                    tween.End(true);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = from + (endValue - from) * t;
            });
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return t => target.localPosition = new Vector3(from.x + (endValue - from.x) * t, from.y, from.z);
            });
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = new Color(from.r, from.g, from.b, from.a + (endValue - from.a) * t);
            });
        }

        /// <summary>
        /// Returns nothing in this stub, unlike DOTween, which returns how many tweens were killed.
        /// </summary>
        public static void DOKill(this Transform target, bool complete = false)
        {
            DOTween.Kill(t => ReferenceEquals(t.target, target), complete);
        }
    }
}
