/*
 * Decoration whose Animator gets its Animation integer parameter set to 0, 1 or 2 when Q, E or R
 * is pressed.
 */
using UnityEngine;

namespace Wish
{
    public class Stove : Decoration
    {
        private Animator _animator;
        
        /// <summary>
        /// base.Awake runs first, so Decoration setup happens before the animator is cached.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponent<Animator>();
        }

        protected virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                _animator.SetInteger("Animation", 0);
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                _animator.SetInteger("Animation", 1);
            }

            // R sets state 2 and also fires the Finished trigger.
            if (Input.GetKeyDown(KeyCode.R))
            {
                _animator.SetInteger("Animation", 2);
                _animator.SetTrigger("Finished");
            }
        }
    }
}
