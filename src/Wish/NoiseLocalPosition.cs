/*
 * Makes an object wander around its starting local position using Perlin noise sampled over time.
 * PerlinNoise returns roughly 0 to 1, so x and y drift between the start and the start plus scale.
 * A larger smoothness slows the drift, and the random offset keeps instances out of step.
 */
using UnityEngine;

namespace Wish {
    public class NoiseLocalPosition : MonoBehaviour {
        public float scale = 1f;
        public float smoothness = 3f;

        private Vector3 originalPosition;
        private float randomOffset;

        private void Start() {
            originalPosition = transform.localPosition;
            randomOffset = Random.Range(0f, 10f);
        }

        private void Update() {
            transform.localPosition = new Vector3(originalPosition.x + Mathf.PerlinNoise(Time.time / smoothness, randomOffset) * scale,
                originalPosition.y + Mathf.PerlinNoise(Time.time / smoothness + 2.125f, 13.23f + randomOffset) * scale,
                originalPosition.z);
        }
    }
}
