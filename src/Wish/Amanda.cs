/*
 * An NPC whose animator parameter "Animation" is set each frame after updates: 0 while talking, 1
 * otherwise.
 */
using DG.Tweening;
using QFSW.QC;
using UnityEngine;

namespace Wish
{
    public class Amanda : NPCAI
    {

        private bool wasTalking;
        private bool idle;
        protected virtual void LateUpdate()
        {
            if (_talking)
            {
                wasTalking = true;
            }

            _animator.SetInteger("Animation", _talking ? 0 : 1);
        }
    }
}
