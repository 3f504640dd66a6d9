using System.Collections.Generic;
using UnityEngine;

namespace Wish {
    [ExecuteInEditMode]
    public class WishRenderer1 : MonoBehaviour {
        public bool angled = false;
        private SpriteRenderer spriteRenderer;

        void Start() {
			// Only angled sprites get their geometry changed.
			if (angled)
				GenerateSpriteMesh();
		}

        void OnValidate() {
		}

        void GenerateSpriteMesh() {
			spriteRenderer = GetComponent<SpriteRenderer>();
            Sprite realSprite = spriteRenderer.sprite;
			List<Vector2> newVertices = new List<Vector2>();
			// The fixed 45° factor turns a vertex y of 1 into about 0.707.
			float angleMul = Mathf.Sqrt(2) / 2;

			for (int i = 0; i < realSprite.vertices.Length; i++) {
				Vector2 vertice = realSprite.vertices[i];

				if (angled) {
					newVertices.Add(new Vector2(vertice.x, vertice.y * angleMul));
				}
			}

            // This changes the sprite asset itself, so every renderer using this sprite shows the
            // squashed shape.
            realSprite.OverrideGeometry(newVertices.ToArray(), realSprite.triangles);
        }
    }
}
