/*
 * Pushes strength and normalBias into this Light's shadow settings every frame, including in edit
 * mode.
 */
using UnityEngine;

namespace Wish
{
    [ExecuteInEditMode]
    public class GlobalLightSettings : MonoBehaviour
    {
        public float strength;
        public float normalBias;
        private void Update() {
            GetComponent<Light>().shadowNormalBias = normalBias;
            GetComponent<Light>().shadowStrength = strength;
        }
    }
}
