/*
 * Switches a candle decoration between lit, dim and off by toggling its two light objects and the
 * Animator's On flag.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish {
    public class Candle : Decoration {
        [Header("Candle Settings")]
        [SerializeField] private GameObject _onLight;
        [SerializeField] private GameObject _dimLight;

        [SerializeField] private LightFlicker _flicker;

        [Sirenix.OdinInspector.Button]
        public void TurnOn() {
            // The tween's end value is read before the next line zeroes baseIntensity, so the
            // flicker fades in from 0 to its configured intensity over 0.33 seconds.
            DOVirtual.Float(0f, _flicker.baseIntensity, 0.33f, value => {
                _flicker.baseIntensity = value;
            });
            _flicker.baseIntensity = 0f;
            _onLight.SetActive(true);
            _dimLight.SetActive(false);
            GetComponent<Animator>().SetBool("On", true);
        }   
        
        [Sirenix.OdinInspector.Button]
        public void TurnDim() {
            _onLight.SetActive(false);
            _dimLight.SetActive(true);
            // Dim still sets On to true; only TurnOff clears it.
            GetComponent<Animator>().SetBool("On", true);
        }
        
        [Sirenix.OdinInspector.Button]
        public void TurnOff() {
            _onLight.SetActive(false);
            _dimLight.SetActive(false);
            GetComponent<Animator>().SetBool("On", false);
        }
    }
}
