// Stand-in for DOTween (DG.Tweening), a small working replacement: each tween interpolates its value every frame of
// the stand-in engine's loop, with DOTween's default ease (OutQuad), starts by itself and dies with its target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal UnityEngine.Object target;
        internal Action begin, update, complete;
        internal Action<float> apply;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal bool began, dead;

        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween SetLoops(int count) { loops = count; return this; }
        public Tween OnUpdate(Action action) { update = action; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }

        internal void Step(float dt)
        {
            if (target == null && !ReferenceEquals(target, null)) dead = true;
            if (dead) return;
            elapsed += dt;
            if (elapsed < delay - 1e-4f) return;
            if (!began)
            {
                began = true;
                begin?.Invoke();
            }
            float run = elapsed - delay;
            bool done = loops != -1 && run >= duration * loops - 1e-4f;
            float p = done ? 1 : run / duration % 1;
            // Every tween eases with OutQuad: this stub has no SetEase, as DOTween has, and
            // SetLoops takes no loop type, so each loop starts again from the start value.
            apply(1 - (1 - p) * (1 - p));
            update?.Invoke();
            if (!done) return;
            dead = true;
            complete?.Invoke();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tween { duration = duration, begin = () => from = getter(), apply = p => setter(from + (endValue - from) * p) });
        }

        internal static Tween Add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (var tween in tweens.ToList()) tween.Step(dt);
            tweens.RemoveAll(t => t.dead);
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform transform, Vector3 endValue, float duration) =>
            Vector3Tween(transform, duration, () => transform.localPosition, v => transform.localPosition = v, endValue);

        public static Tween DOLocalRotate(this Transform transform, Vector3 endValue, float duration) =>
            Vector3Tween(transform, duration, () => transform.localEulerAngles, v => transform.localEulerAngles = v, endValue);

        static Tween Vector3Tween(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            var from = default(Vector3);
            return DOTween.Add(new Tween { target = target, duration = duration, begin = () => from = getter(), apply = p => setter(from + (endValue - from) * p) });
        }

        // Extension methods, so a tween that was never made (null) is left alone.
        public static void Kill(this Tween tween)
        {
            if (tween != null) tween.dead = true;
        }

        public static void Restart(this Tween tween, bool includeDelay = true)
        {
            if (tween == null || tween.dead) return;
            if (tween.began) tween.apply(0);
            tween.elapsed = includeDelay ? 0 : tween.delay;
        }
    }
}
