// Stand-in for DOTween: ShortcutExtensions_Placeholder (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DG.Tweening
{
	public static partial class ShortcutExtensions_Placeholder
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { throw new System.NotImplementedException(); }
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { throw new System.NotImplementedException(); }
		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) { throw new System.NotImplementedException(); }
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) { throw new System.NotImplementedException(); }
		public static int DOKill(this Component target, bool complete = false) { throw new System.NotImplementedException(); }
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) { throw new System.NotImplementedException(); }
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOColor(this Image target, Color endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOColor(this Light target, Color endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) { throw new System.NotImplementedException(); }
		public static Tweener DOScale(this TMP_Text target, float endValue, float duration) { throw new System.NotImplementedException(); }
	}
}
