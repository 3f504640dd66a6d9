/*
 * Makes this Light a scaled copy of the object named GlobalLight. Every LateUpdate it copies color
 * and shadow settings and sets intensity to the global intensity times modifier, so 0.5 halves it.
 * It also moves shadow casting from the global light to this one as soft shadows.
 */
using UnityEngine;

namespace Wish
{
    public class GlobalLightModifier : MonoBehaviour
    {
        private Light light;
        private Light globalLight;

        public float modifier = 0.5f;

        private void Awake()
        {
            light = GetComponent<Light>();
            globalLight = GameObject.Find("GlobalLight").GetComponent<Light>();
        }

        private void LateUpdate()
        {
            light.intensity = globalLight.intensity * modifier;
            light.color = globalLight.color;
            globalLight.shadows = LightShadows.None;
            light.shadows = LightShadows.Soft;
            light.shadowResolution = globalLight.shadowResolution;
            light.shadowStrength = globalLight.shadowStrength;
        }
    }
}
