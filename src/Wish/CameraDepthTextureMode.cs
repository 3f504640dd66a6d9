/*
 * Makes the Camera on this object render a depth texture, set once in Start and also applied in
 * edit mode.
 */
using UnityEngine;

namespace Wish
{
    [ExecuteInEditMode]
    public class CameraDepthTextureMode : MonoBehaviour
    {
        private Camera cam;
        void Start()
        {
            cam = GetComponent<Camera>();
            cam.depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
