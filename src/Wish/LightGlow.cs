/*
 * Fades a sprite's alpha with DayCycle's light, either rising with it or, when inverse is set,
 * falling as it rises. followOutsideLight switches the source to the outside intensity.
 */
using UnityEngine;

namespace Wish
{
    public class LightGlow : MonoBehaviour
    {
        private SpriteRenderer _spriteRenderer;

        public bool inverse;
        public bool followOutsideLight;

        private float alpha;

        private void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            // The starting alpha is the ceiling for every later fade.
            alpha = _spriteRenderer.color.a;
        }

        private void LateUpdate() {
            if (DayCycle.Instance && DayCycle.Instance.GlobalLight) { 
                if (inverse)
                {
                    // The blend factor is intensity × 1.4 − 0.5, which Lerp clamps to 0–1.
                    // Intensity 0.5 gives 0.2, so 20% of the alpha normally and 80% inverted; 0.36
                    // or less gives 0, and about 1.07 or more gives 1.
                    _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b,
                        Mathf.Lerp(alpha, 0, (followOutsideLight ? DayCycle.Instance.OutsideLightIntensity : DayCycle.Instance.GlobalLight.intensity) * 1.4f - 0.5f));
                }
                else
                {
                    _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b,
                        Mathf.Lerp(0, alpha, (followOutsideLight ? DayCycle.Instance.OutsideLightIntensity : DayCycle.Instance.GlobalLight.intensity) * 1.4f - 0.5f));
                }
            }
        }
    }
}
