// Stand-in for DOTween: ShortcutExtensions, the DO... shortcuts on engine, UI and TextMeshPro components.
using System;

namespace DG.Tweening
{
	public static partial class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(V3(endValue, endValue, endValue), duration);
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
		public static Tweener DOScale(this TMP_Text target, float endValue, float duration) => To(target, () => target.transform.localScale, x => target.transform.localScale = x, V3(endValue, endValue, endValue), duration);

		/// <summary>
		/// The snapping flag is ignored here and in the other move shortcuts, including the
		/// blendable ones and DOAnchorPos, unlike DOTween, which rounds values to whole numbers
		/// when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => To(target, () => target.position, x => target.position = x, endValue, duration);
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => To(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
		public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => To(target, () => target.position.z, z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue, duration);
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => To(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => To(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) => To(target, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration);

		/// <summary>Adds the change since the last frame, so several blendable tweens on one transform add up.</summary>
		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) => BlendBy(target, () => target.position, x => target.position = x, byValue, duration);
		public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) => BlendBy(target, () => target.localPosition, x => target.localPosition = x, byValue, duration);

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode);
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode);

		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			Vector3 from = default, to = default;
			var t = new CustomTweener(duration, () =>
			{
				// The transform converts the end rotation into angles.
				Quaternion start = target.rotation;
				from = target.eulerAngles;
				target.rotation = endValue;
				to = target.eulerAngles;
				target.rotation = start;
			}, p =>
			{
				if (p >= 1f) target.rotation = endValue;
				else target.eulerAngles = V3(LerpAngle(from.x, to.x, p), LerpAngle(from.y, to.y, p), LerpAngle(from.z, to.z, p));
			});
			t.target = target;
			return DOTween.Register(t);
		}

		/// <summary>
		/// Vibrato and randomness are ignored here, and each update draws new uniform offsets,
		/// whereas DOTween uses vibrato to set how often the object shakes and randomness to vary
		/// the direction.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) => Shake(target, duration, V3(strength, strength, 0f), fadeOut);
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) => Shake(target, duration, strength, fadeOut);

		public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			var t = new TweenerCore<Vector2>(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration,
				(a, b, p) => V2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p), (a, b) => V2(a.x + b.x, a.y + b.y));
			t.target = target;
			return DOTween.Register(t);
		}

		public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) => To(target, () => target.value, x => target.value = snapping ? MathF.Round(x) : x, endValue, duration);
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) => To(target, () => target.alpha, x => target.alpha = x, endValue, duration);
		public static Tweener DOColor(this Image target, Color endValue, float duration) => To(target, () => target.color, x => target.color = x, endValue, duration);
		public static Tweener DOColor(this Light target, Color endValue, float duration) => To(target, () => target.color, x => target.color = x, endValue, duration);
		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) => To(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration);

		static Tweener To(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			var t = new TweenerCore<float>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
			t.target = target;
			return DOTween.Register(t);
		}

		static Tweener To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			var t = new TweenerCore<Vector3>(getter, setter, endValue, duration, LerpV3, (a, b) => V3(a.x + b.x, a.y + b.y, a.z + b.z));
			t.target = target;
			return DOTween.Register(t);
		}

		static Tweener To(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			var t = new TweenerCore<Color>(getter, setter, endValue, duration, (a, b, p) =>
			{
				Color c = a;
				c.r += (b.r - a.r) * p;
				c.g += (b.g - a.g) * p;
				c.b += (b.b - a.b) * p;
				c.a += (b.a - a.a) * p;
				return c;
			}, (a, b) =>
			{
				Color c = a;
				c.r += b.r;
				c.g += b.g;
				c.b += b.b;
				c.a += b.a;
				return c;
			});
			t.target = target;
			return DOTween.Register(t);
		}

		static Tweener BlendBy(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 byValue, float duration)
		{
			Vector3 applied = default;
			var t = new CustomTweener(duration, null, p =>
			{
				Vector3 now = LerpV3(default, byValue, p);
				Vector3 v = getter();
				setter(V3(v.x + now.x - applied.x, v.y + now.y - applied.y, v.z + now.z - applied.z));
				applied = now;
			});
			t.target = target;
			return DOTween.Register(t);
		}

		static Tweener Rotate(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
		{
			var t = new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, p) => mode == RotateMode.Fast
				? V3(LerpAngle(a.x, b.x, p), LerpAngle(a.y, b.y, p), LerpAngle(a.z, b.z, p))
				: LerpV3(a, b, p), (a, b) => V3(a.x + b.x, a.y + b.y, a.z + b.z));
			t.target = target;
			return DOTween.Register(t);
		}

		/// <summary>Random offsets around the start position, shrinking when fadeOut, back at the start in the end.</summary>
		static Tweener Shake(Transform target, float duration, Vector3 strength, bool fadeOut)
		{
			Vector3 origin = default;
			var t = new CustomTweener(duration, () => origin = target.localPosition, p =>
			{
				if (p >= 1f)
				{
					target.localPosition = origin;
					return;
				}
				float k = fadeOut ? 1f - p : 1f;
				target.localPosition = V3(origin.x + Rand() * strength.x * k, origin.y + Rand() * strength.y * k, origin.z + Rand() * strength.z * k);
			});
			t.ease = Ease.Linear;
			t.target = target;
			return DOTween.Register(t);
		}

		static float Rand() => UnityEngine.Random.Range(-1f, 1f);

		static float LerpAngle(float a, float b, float p)
		{
			float delta = (b - a) % 360f;
			if (delta > 180f) delta -= 360f;
			else if (delta < -180f) delta += 360f;
			return a + delta * p;
		}

		static Vector3 LerpV3(Vector3 a, Vector3 b, float p) => V3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);

		static Vector3 V3(float x, float y, float z)
		{
			Vector3 v = default;
			v.x = x;
			v.y = y;
			v.z = z;
			return v;
		}

		static Vector2 V2(float x, float y)
		{
			Vector2 v = default;
			v.x = x;
			v.y = y;
			return v;
		}
	}
}
