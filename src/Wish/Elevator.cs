/*
 * Moves its local z down by 4 and back over 6 s each way, looping forever with sine easing.
 */
using UnityEngine;
using DG.Tweening;
using Doubled.Attributes;

namespace Wish
{
	public class Elevator : Entity {
		private void Start()
		{
			transform.DOLocalMoveZ(transform.localPosition.z - 4, 6).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
		}
	}
}
