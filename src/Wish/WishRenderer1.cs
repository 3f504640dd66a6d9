/*
 * Runs in edit mode too and, when angled, rewrites the sprite's geometry on Start with y squashed
 * by √2/2. That changes the shared sprite asset, so original vertices are cached per sprite in a
 * static dictionary and later rebuilds start from them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish {
    [ExecuteInEditMode]
    public class WishRenderer1 : MonoBehaviour {
        public bool angled = false;
        private SpriteRenderer spriteRenderer;
        private static Dictionary<Sprite, Vector2[]> originalVertices = new Dictionary<Sprite, Vector2[]>();

        void Start() {
			if (angled)
				GenerateSpriteMesh();
		}

        void OnValidate() {
		}

        void GenerateSpriteMesh() {
			spriteRenderer = GetComponent<SpriteRenderer>();
            Sprite realSprite = spriteRenderer.sprite;
			List<Vector2> newVertices = new List<Vector2>();
			float angleMul = Mathf.Sqrt(2) / 2;

			Vector2[] sourceVertices;
			if (!originalVertices.TryGetValue(realSprite, out sourceVertices)) {
				sourceVertices = realSprite.vertices;
				originalVertices[realSprite] = sourceVertices;
			}

			for (int i = 0; i < sourceVertices.Length; i++) {
				Vector2 vertice = sourceVertices[i];

				if (angled) {
					// Vertices are in units around the pivot but OverrideGeometry takes pixels in
					// the sprite rect; with 100 ppu and pivot (50,50), vertex (0.5,0.5) gives
					// (100, 85.4).
					newVertices.Add(new Vector2(vertice.x * realSprite.pixelsPerUnit + realSprite.pivot.x, vertice.y * angleMul * realSprite.pixelsPerUnit + realSprite.pivot.y));
				}
			}

            realSprite.OverrideGeometry(newVertices.ToArray(), realSprite.triangles);
        }
    }
}
