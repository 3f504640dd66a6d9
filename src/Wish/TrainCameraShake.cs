/*
 * From Awake, runs an endless loop that gives the transform a short DOTween position shake every
 * 1.4 seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace Wish {
    public class TrainCameraShake : MonoBehaviour {
		private void Awake() {
			StartCoroutine(ShakeRoutine());
		}

		private IEnumerator ShakeRoutine() {
			while (true) {
				transform.DOShakePosition(0.45f, 0.017f, 11, 45f);
				yield return new WaitForSeconds(1.4f);
			}
		}
	}
}
