// Stand-in for the DOTween plug-in's shortcut extensions (Demigiant), not available here.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float L(float a, float b, float f) => a + (b - a) * f;
        static Vector3 L(Vector3 a, Vector3 b, float f) => new Vector3(L(a.x, b.x, f), L(a.y, b.y, f), L(a.z, b.z, f));
        static float Short(float from, float to) => from + ((to - from) % 360 + 540) % 360 - 180;

        /// <summary>
        /// The snapping argument is ignored by every shortcut here, whereas DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(t, () => t.position, v => t.position = v, (a, f) => L(a, endValue, f), duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(t, () => t.localPosition, v => t.localPosition = v, (a, f) => L(a, endValue, f), duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, (a, f) => L(a, endValue, f), duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenRunner.Add(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), (a, f) => L(a, End(a, endValue, mode), f), duration);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            TweenRunner.Add(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v), (a, f) => L(a, End(a, endValue, mode), f), duration);

        static Vector3 End(Vector3 a, Vector3 e, RotateMode mode) =>
            mode == RotateMode.FastBeyond360 ? e : new Vector3(Short(a.x, e.x), Short(a.y, e.y), Short(a.z, e.z));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            TweenRunner.Add(t, () => t.localScale, v => t.localScale = v, (a, f) => L(a, endValue, f), duration);

        public static Tweener DOFieldOfView(this Camera c, float endValue, float duration) =>
            TweenRunner.Add(c, () => c.fieldOfView, v => c.fieldOfView = v, (a, f) => L(a, endValue, f), duration);

        public static Tweener DOFade(this Image g, float endValue, float duration) =>
            TweenRunner.Add(g, () => g.color.a, v => { var c = g.color; c.a = v; g.color = c; }, (a, f) => L(a, endValue, f), duration);

        public static Tweener DOFade(this Text g, float endValue, float duration) =>
            TweenRunner.Add(g, () => g.color.a, v => { var c = g.color; c.a = v; g.color = c; }, (a, f) => L(a, endValue, f), duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            TweenRunner.Add(t, () => t.anchoredPosition, v => t.anchoredPosition = v,
                (a, f) => new Vector2(L(a.x, endValue.x, f), L(a.y, endValue.y, f)), duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            TweenRunner.Add(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), (a, f) => L(a, endValue, f), duration);

        public static int DOKill(this Component target, bool complete = false) => TweenRunner.Kill(target, complete);
    }
}
