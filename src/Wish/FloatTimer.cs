/*
 * Holds a float that a timed override can replace before it falls back to the base set by
 * Constructor, which must run first. Each override or reset stops any pending revert, so only the
 * latest override decides when it reverts.
 */
using UnityEngine;
using System.Collections;

namespace Wish {
    public class FloatTimer : MonoBehaviour {
		private float baseValue;
		public float Value { get; protected set; }

		public FloatTimer Constructor(float value) {
			Value = value;
			baseValue = value;
			hideFlags = HideFlags.HideInInspector;
			return this;
		}

		public void ResetValue() {
			StopAllCoroutines();
			Value = baseValue;
		}

		public void UpdateValue(float time, float newValue) {
			StopAllCoroutines();
			StartCoroutine(UpdateValueCoroutine(time, newValue));
		}

		private IEnumerator UpdateValueCoroutine(float time, float newValue) {
			Value = newValue;

			yield return new WaitForSeconds(time);

			Value = baseValue;
		}
	}
}
