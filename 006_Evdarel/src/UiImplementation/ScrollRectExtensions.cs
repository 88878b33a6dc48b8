/*
 * Vertical scroll helpers: one works out a normalized position, and the routines return
 * enumerators that ease verticalNormalizedPosition to a target, doing nothing until stepped once
 * per frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UiImplementation
{
    public static class ScrollRectExtensions
    {
        /// <summary>
        /// The vertical normalized position (1 is the top) that puts the child's centre in the
        /// middle of the viewport, clamped to the scrollable range.
        /// </summary>
        public static float VerticalPositionForCenterOn(this ScrollRect scrollRect, RectTransform child)
        {
            var content = scrollRect.content;
            // With no viewport its height counts as 0, so the whole content height is scrollable.
            float viewportHeight = scrollRect.viewport != null ? scrollRect.viewport.rect.height : 0f;
            float scrollable = content.rect.height - viewportHeight;
            if (scrollable <= 0f)
            {
                return 1f;
            }

            Vector3 childCenter = content.InverseTransformPoint(child.TransformPoint(child.rect.center));
            float fromTop = content.rect.yMax - childCenter.y;
            // Example: content 1000, viewport 400, scrollable 600; a centre 500 below the top
            // gives 1 - 300/600 = 0.5, and one 100 below gives more than 1, clamped to 1.
            return Mathf.Clamp01(1f - (fromTop - viewportHeight * 0.5f) / scrollable);
        }

        public static IEnumerator CenterOnChildRoutine(this ScrollRect scrollRect, RectTransform child,
            float duration, AnimationCurve easing)
        {
            // The target is worked out now, when the routine is created, so later layout changes
            // do not move it.
            return ScrollRoutine(scrollRect, scrollRect.VerticalPositionForCenterOn(child), duration, easing);
        }

        public static IEnumerator ScrollToTopRoutine(this ScrollRect scrollRect, float duration, AnimationCurve easing)
        {
            return ScrollRoutine(scrollRect, 1f, duration, easing);
        }

        private static IEnumerator ScrollRoutine(ScrollRect scrollRect, float target, float duration,
            AnimationCurve easing)
        {
            float start = scrollRect.verticalNormalizedPosition;
            // Time advances by frame, so the loop's last step stays short of the end; the line
            // after the loop lands on the target exactly, also when duration is 0 or less.
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                scrollRect.verticalNormalizedPosition = Mathf.Lerp(start, target, easing.Evaluate(time / duration));
                yield return null;
            }

            scrollRect.verticalNormalizedPosition = target;
        }
    }
}
