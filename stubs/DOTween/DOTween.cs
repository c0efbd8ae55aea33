// Stand-in for DOTween (DG.Tweening): the tweens the scripts call move their value over the engine's
// frames, reach the end value at their duration, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutElastic, InElastic, OutBack }

	public delegate void TweenCallback();

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal Action<float> apply;
		internal TweenCallback onComplete;
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions
	{
		/// <summary>
		/// Ignores the ease: every tween here moves linearly, while DOTween applies the chosen ease
		/// curve.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween>();

		internal static Tweener To(UnityEngine.Object target, float duration, Action<float> apply)
		{
			Tweener t = new Tweener { target = target, duration = duration, apply = apply };
			tweens.Add(t);
			return t;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.target == null) { tweens.Remove(t); continue; }
				t.elapsed += dt;
				float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
				t.apply(k);
				if (k >= 1)
				{
					tweens.Remove(t);
					t.onComplete?.Invoke();
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endAlpha, float duration)
		{
			// Here and in DOScale and DOAnchorPos, the start value is read when the tween is
			// created; DOTween reads it when the tween first runs.
			Color from = get();
			return DOTween.To(target, duration, k => { Color c = get(); c.a = Mathf.Lerp(from.a, endAlpha, k); set(c); });
		}
		static Tweener ColorTo(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float duration)
		{
			Color? from = null; // read when the tween first runs, as DOTween does (a null target never runs)
			return DOTween.To(target, duration, k => { from = from ?? get(); set(Color.Lerp(from.Value, end, k)); });
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration) => Fade(g, () => g.color, c => g.color = c, endValue, duration);
		public static Tweener DOFade(this SpriteRenderer s, float endValue, float duration) => Fade(s, () => s.color, c => s.color = c, endValue, duration);
		public static Tweener DOColor(this SpriteRenderer s, Color endValue, float duration) => ColorTo(s, () => s.color, c => s.color = c, endValue, duration);

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			Vector3 from = t.localScale;
			return DOTween.To(t, duration, k => t.localScale = Vector3.Lerp(from, endValue, k));
		}
		public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
		{
			Vector2 from = t.anchoredPosition;
			return DOTween.To(t, duration, k => t.anchoredPosition = Vector2.Lerp(from, endValue, k));
		}
		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
		{
			float from = t.anchoredPosition.x;
			return DOTween.To(t, duration, k => t.anchoredPosition = new Vector2(Mathf.Lerp(from, endValue, k), t.anchoredPosition.y));
		}
	}
}
