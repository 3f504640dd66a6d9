/*
 * On Awake, gives a MeshGenerator on this object or a child a uniformly chosen sprite and calls
 * SetDefault; without one it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wish {
    public class RandomSprite : MonoBehaviour {
		[SerializeField]
		private List<Sprite> sprites;

		private void Awake() {
			MeshGenerator generator = GetComponentInChildren<MeshGenerator>();
			if (!generator)
				return;

			generator.sprite = sprites[Random.Range(0, sprites.Count)];
			generator.SetDefault();
		}
	}
}
