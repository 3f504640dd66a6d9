/*
 * Each LateUpdate copies the AI's FacingDirection, cast to an int, into the Animator's Direction
 * parameter; the Animator is fetched once in Awake.
 */
using Animancer.FSM;
using UnityEngine;

namespace Wish
{
    public class NPCMount : MonoBehaviour
    {
        [SerializeField] private AI ai;

        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void LateUpdate()
        {
            animator.SetInteger("Direction", (int)ai.FacingDirection);
        }
    }
}
