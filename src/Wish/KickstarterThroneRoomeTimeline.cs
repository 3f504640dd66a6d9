/*
 * While player input is allowed, the comma and period keys play the king's test animations at
 * indexes 2 and 3 through the AIAnimationTester.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class KickstarterThroneRoomeTimeline : MonoBehaviour
    {
        public AIAnimationTester kingAnimations;
        void Update()
        {
            if (PlayerInput.AllowInput && Input.GetKeyDown(KeyCode.Comma))
            {
                kingAnimations.animations[2].Test();
            }
            if (PlayerInput.AllowInput && Input.GetKeyDown(KeyCode.Period))
            {
                kingAnimations.animations[3].Test();
            }
        }
    }
}
