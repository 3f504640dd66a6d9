/*
 * Drives a Light's intensity and range every frame from Perlin noise around base values. When a
 * day cycle with a global light exists, the result is tied to daylight: spot lights scale up with
 * the outside or global level, and other lights subtract 90% of it so they dim as daylight rises.
 * Public setters change the base values, and SetIntensityOverTime tweens baseIntensity, which
 * LateUpdate reads on the next frame.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
    public class LightFlicker : MonoBehaviour
    {
        public float intensityFlickerRange;
        public float intensityFlickerRate = 1.0f;

        public float radiusFlickerRange;
        public float baseIntensity = 1.0f;
        public float radiusFlickerRate = 1.0f;
        public float baseRadius = 8.0f;

        public bool followOutsideLight;

        private Light _light;
        private float _randomTimeOffset;

        private Tween intensityTween;

        private void Awake()
        {
            _light = GetComponent<Light>();
            // Shifts each light's place along the noise curve by 0 to 300 so lights created on the
            // same frame do not flicker in step.
            _randomTimeOffset = UnityEngine.Random.Range(0.0f, 300.0f);
        }

        private void LateUpdate()
        {
            if (!_light) return;
            if (SingletonBehaviour<DayCycle>.Instance && SingletonBehaviour<DayCycle>.Instance.GlobalLight)
            {
                if (_light.type == LightType.Spot)
                {
                    // Example: base 1, range 0.5, noise 0.4 gives 1.2; at a level of 1 the factor
                    // is (1 - 0.2) * 1.25 = 1, so intensity is 1.2, and at a level of 0.2 it drops
                    // to 0.
                    _light.intensity = (baseIntensity + (Mathf.PerlinNoise(Time.time * intensityFlickerRate + _randomTimeOffset, 0f) * intensityFlickerRange)) * ((followOutsideLight ? SingletonBehaviour<DayCycle>.Instance.OutsideLightIntensity : SingletonBehaviour<DayCycle>.Instance.GlobalLight.intensity) - 0.2f) * 1.25f;
                    // The second noise coordinate 37.357 reads a different row of noise, so radius
                    // changes independently of intensity.
                    _light.range = baseRadius + (Mathf.PerlinNoise(Time.time * radiusFlickerRate + _randomTimeOffset, 37.357f) * radiusFlickerRange);
                }
                
                else
                {
                    // Example: noise term 1.2 and a level of 1 gives 1.2 - 0.9 = 0.3.
                    _light.intensity = (baseIntensity + (Mathf.PerlinNoise(Time.time * intensityFlickerRate + _randomTimeOffset, 0f) * intensityFlickerRange)) - ((followOutsideLight ? SingletonBehaviour<DayCycle>.Instance.OutsideLightIntensity : SingletonBehaviour<DayCycle>.Instance.GlobalLight.intensity) * 0.9f);
                    _light.range = baseRadius + (Mathf.PerlinNoise(Time.time * radiusFlickerRate + _randomTimeOffset, 37.357f) * radiusFlickerRange);
                }
            }
            else
            {
                _light.intensity = baseIntensity;
                _light.range = baseRadius;
            }

            // Range is rebuilt from baseRadius earlier in the frame, so this scale multiplies once
            // per frame and never compounds.
            _light.range *= transform.lossyScale.x;
            
            // Once disabled, LateUpdate stops, so later setter calls have no visible effect until
            // the component is enabled again.
            if (!GameManager.SceneTransitioning && radiusFlickerRange <= 0 && intensityFlickerRange <= 0 && SceneSettingsManager.Instance.GetCurrentSceneSettings != null && !SceneSettingsManager.Instance.GetCurrentSceneSettings.hasDayCycle)
            {
                enabled = false;
            }
        }

        /// <summary>
        /// Editor button that previews the light at noise 0.5, the middle of the flicker, using the
        /// subtractive formula against the object named GlobalLight.
        /// </summary>
        [Button]
        public void UpdateLight()
        {
            _light = GetComponent<Light>();
            var x = GameObject.Find("GlobalLight");
            if (!x) return;
            if (!x.GetComponent<Light>()) return;
            _light.intensity = baseIntensity + 0.5f * intensityFlickerRange - GameObject.Find("GlobalLight").GetComponent<Light>().intensity * 0.9f;
            _light.range = baseRadius + 0.5f * radiusFlickerRange;
        }
        
        public void SetIntensity(float intensity)
        {
            baseIntensity = intensity;
        }

        public void SetIntensityOverTime(float intensity)
        {
            // Killing the previous tween stops two tweens from writing baseIntensity at once.
            intensityTween?.Kill();
            intensityTween = DOVirtual.Float(baseIntensity, intensity, 0.45f, x => baseIntensity = x);
        }

        public void SetRange(float range)
        {
            baseRadius = range;
        }
        
        public void SetFlickerRange(float range)
        {
            baseRadius = range;
        }
    }
}
