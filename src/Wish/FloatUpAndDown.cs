/*
 * Bobs the object forever along local Z or local Y with a DOTween yoyo loop over the given amount
 * and duration.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class FloatUpAndDown : MonoBehaviour
    {
        public float amount = -0.175f;
        public float duration = 1.33f;
        public bool zAxis = true;
        void Awake()
        {
            if (zAxis)
            {
                // SetRelative makes amount an offset from the starting position, and a random
                // start delay of up to one duration puts copies out of step with each other.
                transform.DOLocalMoveZ(amount, duration).SetLoops(-1, LoopType.Yoyo).SetRelative()
                    .SetEase(Ease.InOutSine).SetDelay(Random.Range(0f, duration));;   
            }
            else
            {
                transform.DOLocalMoveY(amount, duration).SetLoops(-1, LoopType.Yoyo).SetRelative()
                    .SetEase(Ease.InOutSine).SetDelay(Random.Range(0f, duration));   
            }
        }
    }
}
