/*
 * Builds a mesh from a sprite's vertices, UVs and triangles and gives it to this object's
 * MeshFilter along with the sprite texture. When angled, each vertex's y is scaled and also pushed
 * into negative z in proportion to y and the object's y scale, which makes the sprite lean back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish {
    public class WishRenderer : MonoBehaviour {
        public Sprite sprite;
        public bool angled = false;
        private MeshFilter meshFilter;

        void Awake() {
        }

        void OnValidate() {
		}

        void GenerateSpriteMesh() {
			meshFilter = GetComponent<MeshFilter>();
            List<Vector3> newVertices = new List<Vector3>();
            List<Vector2> newUV = new List<Vector2>();
            List<int> newTriangles = new List<int>();

			// About 0.707 while the main camera's CustomProjection is enabled, else 1; vertex
			// (0.5, 1) at y scale 2 becomes (0.5, 0.707, -1.414).
			float angleMul = Camera.main.gameObject.GetComponent<CustomProjection>().enabled ? Mathf.Sqrt(2) / 2 : 1;
                        
			for (int i = 0; i < sprite.vertices.Length; i++) {
				Vector3 vertice = sprite.vertices[i];

				if (angled) {
					newVertices.Add(new Vector3(vertice.x, vertice.y * angleMul, -vertice.y * transform.localScale.y * angleMul));
				} else {
					newVertices.Add(vertice);
				}
			}

            for (int i = 0; i < sprite.uv.Length; i++) {
                Debug.Log(sprite.uv[i].ToString("F8"));
                newUV.Add(sprite.uv[i]);
            }

            for (int i = 0; i < sprite.triangles.Length; i++) {
                newTriangles.Add(sprite.triangles[i]);
            }

            // The old mesh is destroyed so each rebuild frees it, and vertices go in before
            // triangles because Unity checks triangle indices against the current vertex count.
            DestroyImmediate(meshFilter.sharedMesh);
            meshFilter.sharedMesh = new Mesh();
			meshFilter.sharedMesh.vertices = newVertices.ToArray();
            meshFilter.sharedMesh.uv = newUV.ToArray();
            meshFilter.sharedMesh.triangles = newTriangles.ToArray();
            meshFilter.sharedMesh.RecalculateNormals();
			// Renderer.material gives this renderer its own material instance, so other objects
			// keep their texture.
			GetComponent<MeshRenderer>().material.mainTexture = sprite.texture;
        }
    }
}
