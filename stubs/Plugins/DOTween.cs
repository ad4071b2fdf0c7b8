// Stand-in for DOTween (DG.Tweening): tweens move their value over simulated time (linear whatever the ease),
// honour delay and loops (Yoyo, Restart, -1), Kill, and call OnComplete/OnUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack, InBack, OutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, done;
        internal LoopType loopType;
        internal Action<float> apply;
        internal TweenCallback onComplete, onUpdate, onStart;
        internal bool killed, started;
        public void Kill(bool complete = false) { if (killed) return; if (complete) { apply?.Invoke(1); onComplete?.Invoke(); } killed = true; }
        /// <summary>
        /// Play and Pause do nothing here, so a paused tween keeps running; in DOTween, Pause holds
        /// the tween until Play resumes it.
        /// </summary>
        public void Play() { }
        public void Pause() { }

        internal void Update(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            if (!started) { started = true; onStart?.Invoke(); }
            elapsed += dt;
            while (!killed)
            {
                float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
                // LoopType.Incremental plays as Restart here; DOTween adds each cycle's change
                // onto the next cycle.
                bool back = loopType == LoopType.Yoyo && done % 2 == 1;
                apply?.Invoke(back ? 1 - t : t);
                onUpdate?.Invoke();
                if (t < 1) return;
                done++;
                if (loops >= 0 && done >= loops) { killed = true; onComplete?.Invoke(); return; }
                elapsed -= Mathf.Max(duration, 1e-4f);
                if (elapsed <= 0) { elapsed = 0; return; }
            }
        }
    }

    public class Tweener : Tween { }
    public class Sequence : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;
        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; Host.TweenUpdate += Update; }
            tweens.Add(t);
            return t;
        }
        static void Update()
        {
            foreach (Tween t in tweens.ToList()) t.Update(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.Where(t => t.target == target && !t.killed).ToList()) { t.Kill(complete); n++; }
            return n;
        }
        public static void KillAll() { tweens.Clear(); hooked = false; }
        internal static Tweener To(object target, Action<float> apply, float duration)
            => Add(new Tweener { target = target, apply = apply, duration = duration });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease e) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = type; return t; }
        public static T SetDelay<T>(this T t, float d) where T : Tween { t.delay = d; return t; }
        /// <summary>
        /// The flag is ignored, so the tween always advances by Time.deltaTime; in DOTween, true
        /// moves it on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool independent) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback c) where T : Tween { t.onComplete = c; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback c) where T : Tween { t.onUpdate = c; return t; }
        public static T OnStart<T>(this T t, TweenCallback c) where T : Tween { t.onStart = c; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        public static Tweener DOScale(this Transform tr, Vector3 to, float d) { Vector3 from = tr.localScale; return DOTween.To(tr, t => tr.localScale = Lerp(from, to, t), d); }
        public static Tweener DOScale(this Transform tr, float to, float d) => tr.DOScale(Vector3.one * to, d);
        public static Tweener DOMove(this Transform tr, Vector3 to, float d) { Vector3 from = tr.position; return DOTween.To(tr, t => tr.position = Lerp(from, to, t), d); }
        public static Tweener DOMoveY(this Transform tr, float to, float d) { float from = tr.position.y; return DOTween.To(tr, t => { Vector3 p = tr.position; p.y = from + (to - from) * t; tr.position = p; }, d); }
        public static Tweener DOLocalMoveX(this Transform tr, float to, float d) { float from = tr.localPosition.x; return DOTween.To(tr, t => { Vector3 p = tr.localPosition; p.x = from + (to - from) * t; tr.localPosition = p; }, d); }
        public static Tweener DOLocalRotate(this Transform tr, Vector3 to, float d, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = tr.localEulerAngles;
            // WorldAxisAdd and LocalAxisAdd take the absolute path in the last line, while DOTween
            // adds the value to the current rotation for them.
            if (mode == RotateMode.FastBeyond360) return DOTween.To(tr, t => tr.localRotation = Quaternion.Euler(Lerp(from, from + to, t)), d);
            return DOTween.To(tr, t => tr.localRotation = Quaternion.Euler(Lerp(from, to, t)), d);
        }
        /// <summary>
        /// The snapping flag is ignored; DOTween rounds the values to whole numbers when it is
        /// true.
        /// </summary>
        public static Tweener DOLocalJump(this Transform tr, Vector3 to, float power, int jumps, float d, bool snapping = false)
        {
            Vector3 from = tr.localPosition;
            return DOTween.To(tr, t => tr.localPosition = Lerp(from, to, t) + Vector3.up * power * Mathf.Abs(Mathf.Sin(t * Mathf.PI * jumps)), d);
        }
        public static Tweener DOAnchorPos(this RectTransform tr, Vector2 to, float d) { Vector2 from = tr.anchoredPosition; return DOTween.To(tr, t => tr.anchoredPosition = from + (to - from) * t, d); }
        public static Tweener DOAnchorPos3D(this RectTransform tr, Vector3 to, float d) { Vector3 from = tr.anchoredPosition3D; return DOTween.To(tr, t => tr.anchoredPosition3D = Lerp(from, to, t), d); }
        public static Tweener DOColor(this Graphic g, Color to, float d) { Color from = g.color; return DOTween.To(g, t => g.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t), d); }
        public static Tweener DOColor(this SpriteRenderer g, Color to, float d) { Color from = g.color; return DOTween.To(g, t => g.color = Color.Lerp(from, to, t), d); }
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
    }
}
