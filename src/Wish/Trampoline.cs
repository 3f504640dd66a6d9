/*
 * Bounces the local player while they are inside its 2D trigger. Entering subscribes JumpPlayer to
 * the player's OnLand event. Each landing then adds this trampoline's air multiplier to the
 * player's jump multipliers and jumps with jumpMultiplier. Leaving unsubscribes JumpPlayer and
 * subscribes RemoveOnLand, which removes the multiplier on the next landing and then unsubscribes
 * itself. Disabling also removes the multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class Trampoline : Entity
    {
        public float jumpMultiplier = 2f;
        public float airMultiplier = 1f;
        FloatRef jumpFloatRef;
        bool inTrampoline;
        protected override void Awake()
        {
            base.Awake();
            // airMultiplier is copied here once, so later changes to the field do not reach the
            // FloatRef.
            jumpFloatRef = new FloatRef() { value = airMultiplier };
        }
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.GetComponent<Player>() is Player player && player == Player.Instance)
            {
                inTrampoline = true;
                Player.Instance.OnLand += JumpPlayer;
            }
        }
        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.GetComponent<Player>() is Player player && player == Player.Instance)
            {
                inTrampoline = false;
                Player.Instance.OnLand += RemoveOnLand;
                Player.Instance.OnLand -= JumpPlayer;
            }
        }
        void JumpPlayer()
        {
            if (inTrampoline)
            {
                Player.Instance.jumpMultipliers.Add(jumpFloatRef);
                Player.Instance.Jump(jumpMultiplier);
                // Plays the bounce sound at a small offset from the trampoline.
                AudioManager.Instance.PlayOneShot(Prefabs.Instance.mushroomBounceSound, transform.position + new Vector3(0.75f, 0.75f, -1f), 0.25f, 0.1f, 1f);
            }
        }
        void RemoveOnLand()
        {
            Player.Instance.jumpMultipliers.Remove(jumpFloatRef);
            Player.Instance.OnLand -= RemoveOnLand;
        }
        void OnDisable()
        {
            Player.Instance?.jumpMultipliers.Remove(jumpFloatRef);
        }
    }
}
