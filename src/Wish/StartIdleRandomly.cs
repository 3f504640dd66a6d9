/*
 * On Start, plays the base layer's Idle state from a random point or from startTime, and skips
 * Animators with no controller.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish {
    public class StartIdleRandomly : MonoBehaviour {
		[SerializeField]
		private bool startRandom = true;
		[HideIf("startRandom", true)]
		[SerializeField]
		private float startTime;

		private void Start() {
			if (GetComponent<Animator>().runtimeAnimatorController == null)
				return;

			if (startRandom) {
				// The third argument is normalized time, so 0 to 1 covers one full cycle.
				GetComponent<Animator>().Play("Base Layer.Idle", 0, Random.Range(0f, 1f));
			} else {
				GetComponent<Animator>().Play("Base Layer.Idle", 0, startTime);
			}
		}
    }
}
