/*
 * Moves this object toward transformToFollow each LateUpdate, closing a fraction of the gap equal
 * to deltaTime times followRate every frame.
 */
using System.Collections;
using UnityEngine;

namespace Wish
{
    public class LerpPositionToTransform : MonoBehaviour
    {
        [SerializeField]
        private Transform transformToFollow;
        [SerializeField]
        private float followRate = 2f;
        private Vector3 position;

        private bool readyToMove;

        /// <summary>
        /// Waits one frame and re-reads the position before following, so any change made to it
        /// during the first frame becomes the starting point.
        /// </summary>
        private IEnumerator Start()
        {
            position = transform.position;
            yield return null;
            position = transform.position;
            readyToMove = true;
        }

        void LateUpdate()
        {
            if (!readyToMove)
            {
                return;
            }

            position = Vector3.Lerp(position, transformToFollow.position, Time.deltaTime * followRate);

            transform.position = position;
        }
    }
}
