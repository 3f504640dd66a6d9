/*
 * Pushes a scene's lighting into the shared DayCycle when the scene loads: Initialize hands over
 * this zone's LightSettings and rotation flag, or clears any earlier override. UpdateLights is an
 * inspector button that previews lighting on the object named GlobalLight.
 */
using UnityEngine;

namespace Wish
{
    public class AmbientLightZone : MonoBehaviour, IInitializeOnSceneLoad
    {
        [SerializeField] private bool _overrideLightSettings;
        [SerializeField, Sirenix.OdinInspector.ShowIf("_overrideLightSettings", true)] private bool _rotateLight = true;
        [SerializeField, Sirenix.OdinInspector.ShowIf("_overrideLightSettings", true)] private LightSettings[] _lightSettings;

        /// <summary>
        /// Reads only the first entry, so _lightSettings needs at least one element. Shadow
        /// strength is set to 0.5 whatever the settings hold.
        /// </summary>
        [Sirenix.OdinInspector.Button]
        void UpdateLights()
        {
            var light = GameObject.Find("GlobalLight").GetComponent<Light>();
            light.intensity = _lightSettings[0].globalLightIntensity;
            light.color = _lightSettings[0].globalLightColor;
            light.shadowStrength = 0.5f;

            var fireflies = FindObjectsOfType<LightFlicker>();
            foreach (var fly in fireflies)
            {
                fly.UpdateLight();
            }
        }

        public void Initialize()
        {
            if (_overrideLightSettings)
            {
                DayCycle.Instance.SetLightSettings(_lightSettings);
                DayCycle.Instance.rotateLight = _rotateLight;
            }
            else
            {
                DayCycle.Instance.RemoveLightSettings();
            }

        }

        public int Order => 10;
    }
}
