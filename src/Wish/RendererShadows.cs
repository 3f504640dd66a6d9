/*
 * Applies the serialized shadow casting mode and receive-shadows flag to the Renderer on the same
 * object. This happens on enable and, through Odin's OnValueChanged, whenever either field is
 * edited in the inspector. ExecuteInEditMode makes it run outside play mode too.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Sirenix.OdinInspector;

namespace Wish
{
    [ExecuteInEditMode]
    public class RendererShadows : MonoBehaviour
    {
        [OnValueChanged("SetShadowMode")]
        [SerializeField]
        private UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        [OnValueChanged("SetShadowMode")]
        [SerializeField]
        private bool receiveShadows = true;

        void OnEnable()
        {
            SetShadowMode();
        }
        public void SetShadowMode()
        {
            GetComponent<Renderer>().shadowCastingMode = shadowCastingMode;
            GetComponent<Renderer>().receiveShadows = receiveShadows;
        }
    }
}
