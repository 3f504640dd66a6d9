/*
 * Sets the CanvasScaler's scale factor every frame from the screen width, one step below or above
 * the serialized base scale across four width bands. It disables itself when the same object has
 * no CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class AdaptiveUIScale : MonoBehaviour
    {
        CanvasScaler canvasScaler;
        [SerializeField]
        private int scale = 3;
        void Awake()
        {
            canvasScaler = GetComponent<CanvasScaler>();
            if (!canvasScaler)
            {
                this.enabled = false;
            }
        }
        /// <summary>
        /// With the default scale of 3, widths of 1000, 1600, 2560 and 3840 pixels give factors 1,
        /// 2, 3 and 4.
        /// </summary>
        void LateUpdate()
        {
            if (Screen.width < 1100)
            {
                canvasScaler.scaleFactor = scale - 2;
            }
            else if (Screen.width < 1700)
            {
                canvasScaler.scaleFactor = scale - 1;
            }
            else if (Screen.width < 3000)
            {
                canvasScaler.scaleFactor = scale;
            }
            else
            {
                canvasScaler.scaleFactor = scale + 1;
            }
        }
    }
}
