/*
 * Shakes this object's position for half a second using a DOTween position shake.
 */
using UnityEngine;
using DG.Tweening;

namespace Wish
{
    public class CameraController : MonoBehaviour
    {
        public void ShakeCamera()
        {
            Vector3 shakeStrength = new Vector3(.18f, .18f, 0);
            transform.DOShakePosition(.5f, shakeStrength, 5, 10);
        }
    }
}
