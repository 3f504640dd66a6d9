/*
 * Shows fireflies only while the global light is dim, and makes them scatter from the player.
 * Unless onDuringDay is set, Update hides the first child and disables the collider once light
 * intensity passes a per-instance threshold between 0.455 and 0.51. When the collider comes back,
 * TurnOn fades the glow in. With flyAway set, a player entering the trigger makes them fade, drift
 * away and be destroyed.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish {
    public class FireFlies : MonoBehaviour {
        public bool flyAway;
        public bool onDuringDay;

        private bool _flyingAway;
        private Collider2D _collider;
        private float _randomIntensityMin;

        private LightFlicker flicker;

        private void Awake() {
            _collider = GetComponent<Collider2D>();
            _randomIntensityMin = Random.Range(0.455f, 0.51f);
            flicker = GetComponentInChildren<LightFlicker>();
        }

        private void OnTriggerEnter2D(Collider2D col) {
            if (!flyAway || _flyingAway || !col.CompareTag("Player")) return;
            DOVirtual.DelayedCall(Random.Range(0f, 0.5f), FlyAway);
            // Set at once, so further player entries during the random delay don't schedule a
            // second flight.
            _flyingAway = true;
        }

        private void Update() {
            if (!onDuringDay && SingletonBehaviour<DayCycle>.Instance.GlobalLight != null &&
                SingletonBehaviour<DayCycle>.Instance.GlobalLight.intensity > _randomIntensityMin) {
                transform.GetChild(0)
                    .gameObject.SetActive(false);
                _collider.enabled = false;
            } else {
                if (!_collider.enabled) {
                    TurnOn();
                }

                transform.GetChild(0)
                    .gameObject.SetActive(true);
                _collider.enabled = true;
            }
        }

        public void FlyAway() {
            DOVirtual.Float(1.1f, 0.5f, 0.45f, x => { flicker.baseIntensity = x; })
                .SetEase(Ease.InSine)
                .OnComplete(() => Destroy(gameObject));
            // The noise script rewrites localPosition every frame and would otherwise cancel the
            // move tween.
            GetComponent<NoiseLocalPosition>().enabled = false;
            transform.DOBlendableLocalMoveBy((transform.position - Player.Instance.transform.position).normalized * 0.7f, 0.45f)
                     .SetEase(Ease.InSine);
        }

        public void TurnOn() {
            DOVirtual.Float(0.1f, 1.1f, 1f, x => { flicker.baseIntensity = x; })
                     .SetEase(Ease.InSine);
        }
    }
}
