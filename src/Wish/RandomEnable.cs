/*
 * On Awake, one Utilities.Chance roll switches every direct child on or off together.
 */
using UnityEngine;

namespace Wish {
    public class RandomEnable : MonoBehaviour {
		[SerializeField]
		private float chance;

		private void Awake() {
			bool show = Utilities.Chance(chance);

			foreach (Transform child in transform) {
				child.gameObject.SetActive(show);
			}
		}
    }
}
