/*
 * Shakes the jar while enabled: OnEnable starts a coroutine that runs a DOTween shake and, after
 * timeBetweenShake seconds, starts a fresh copy of itself; OnDisable stops all coroutines to end
 * the chain.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace Wish {
    public class WishJar : MonoBehaviour {
        [Header("Shake Settings")]
        public Vector3 shakeStrength = Vector3.one;
        public float timeBetweenShake = 2;
        public float shakeDuration = 1;
        public int vibrato = 10;
        public float randomness = 90;

        private void OnEnable() {
            Shake();
        }

        private void OnDisable() {
            StopShake();
        }

        public void Shake() {
            StartCoroutine(ShakeRoutine());
        }

        public void StopShake() {
            StopAllCoroutines();
        }

        private IEnumerator ShakeRoutine() {
            transform.DOShakePosition(shakeDuration, shakeStrength, vibrato, randomness);
            yield return new WaitForSeconds(timeBetweenShake);
            // Each round is a new coroutine rather than a loop, so StopAllCoroutines is what ends
            // it; calling Shake during a chain starts a second one.
            StartCoroutine(ShakeRoutine());
		}
    }
}
