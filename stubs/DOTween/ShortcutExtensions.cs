// Replacement for the DOTween library (DG.Tweening): the DO... shortcuts on transforms.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration) =>
            To(transform, duration, () => transform.position, v => transform.position = v, a => endValue);

        public static Tweener DORotate(this Transform transform, Vector3 endValue, float duration) =>
            new Tweener(transform, duration, () =>
            {
                Quaternion a = transform.rotation, b = Quaternion.Euler(endValue);
                return k => transform.rotation = Quaternion.Slerp(a, b, k);
            });

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration) =>
            To(transform, duration, () => transform.localScale, v => transform.localScale = v, a => endValue);

        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration) =>
            Axis(transform, duration, () => transform.localPosition, v => transform.localPosition = v, 0, endValue);

        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration) =>
            Axis(transform, duration, () => transform.localPosition, v => transform.localPosition = v, 1, endValue);

        public static Tweener DOAnchorPos(this RectTransform transform, Vector2 endValue, float duration) =>
            To(transform, duration, () => transform.anchoredPosition, v => transform.anchoredPosition = v, a => endValue);

        public static Tweener DOAnchorPosX(this RectTransform transform, float endValue, float duration) =>
            Axis(transform, duration, () => transform.anchoredPosition, v => transform.anchoredPosition = v, 0, endValue);

        public static Tweener DOAnchorPosY(this RectTransform transform, float endValue, float duration) =>
            Axis(transform, duration, () => transform.anchoredPosition, v => transform.anchoredPosition = v, 1, endValue);

        /// <summary>Swings the scale by punch in a damped oscillation back to the start scale.</summary>
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Oscillate(transform, duration, punch, vibrato, elasticity);

        /// <summary>Shakes the scale along a random direction, damped back to the start scale.</summary>
        public static Tweener DOShakeScale(this Transform transform, float duration, float strength = 1f) =>
            Oscillate(transform, duration, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * strength, 10, 1f);

        /// <summary>
        /// Backs both punch and shake, so the shake here swings along one random direction chosen
        /// per call, unlike DOTween's, which jumps between fresh random offsets throughout.
        /// </summary>
        private static Tweener Oscillate(Transform transform, float duration, Vector3 amplitude, int vibrato, float elasticity) =>
            new Tweener(transform, duration, () =>
            {
                Vector3 a = transform.localScale;
                return k =>
                {
                    float s = MathF.Sin(k * vibrato * MathF.PI) * (1f - k);
                    transform.localScale = a + amplitude * (s < 0f ? s * elasticity : s);
                };
            });

        private static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) =>
            new Tweener(target, duration, () =>
            {
                Vector3 a = get(), b = end(a);
                return k => set(a + (b - a) * k);
            });

        /// <summary>Tweens one axis only, leaving the others to whatever else moves them.</summary>
        private static Tweener Axis(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float endValue) =>
            To(target, duration, get, v => { Vector3 p = get(); p[axis] = v[axis]; set(p); }, a => { a[axis] = endValue; return a; });
    }
}
