/*
 * A coroutine that tints a graphic from startColor toward color along a curve over time seconds,
 * then snaps it back to startColor.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UITools
{
	public static class UITweens
	{
		public static IEnumerator Blink(Graphic image, float time, Color startColor, Color color, AnimationCurve curve)
		{
			var timeElapsed = 0f;

			// With time zero the loop is skipped. On the last frame, timeElapsed / time can pass
			// 1, so the curve is sampled slightly beyond its end.
			while (timeElapsed < time)
			{
				yield return null;

				timeElapsed += Time.deltaTime;

				image.color = Color.Lerp(startColor, color, curve.Evaluate(timeElapsed / time));
			}

			image.color = startColor;
		}
	}
}
