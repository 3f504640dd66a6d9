/*
 * Makes a deer idle until a player touches its trigger, then bolt away from the player and
 * disappear. Half a second after contact, RunAway ramps horizontal speed from 0 to runSpeed over
 * one second and switches to the run animation. It also sets each linked deer running the same way
 * after a short random delay, and destroys the deer after destroyTime.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Wish {
    public class Deer : Entity {
        [SerializeField] private float runSpeed = 5f;
        [SerializeField] private float destroyTime = 5f;
        [SerializeField] private bool facingLeft;
        [SerializeField] private List<Deer> linkedDeers;

        private Animator animator;
        private Rigidbody2D rigidbody2D;
        private bool runningAway;

        protected override void Awake() {
            base.Awake();
            animator = GetComponentInChildren<Animator>();
            rigidbody2D = GetComponent<Rigidbody2D>();
            Idle(facingLeft);
        }

        private void OnTriggerEnter2D(Collider2D col) {
            if (runningAway) return;
            Player player = col.GetComponent<Player>();
            if (player) {
                // A difference below 0 means the player is left of the deer, so RunAway(true)
                // moves it in +x, away from the player.
                float difference = player.transform.position.x - transform.position.x;
                runningAway = true;
                DOVirtual.DelayedCall(0.5f, () => { RunAway(difference < 0); });
            }
        }

        private void RunAway(bool left) {
            DOVirtual.Float(0f, runSpeed, 1f,
                x => rigidbody2D.velocity = left ? new Vector2(x, 0f) : new Vector2(-x, 0f));
            animator.SetInteger("Animation", 1);
            animator.SetInteger("Direction", left ? 0 : 1);
            foreach (Deer linkedDeer in linkedDeers) {
                DOVirtual.DelayedCall(Random.Range(0.5f, 0.65f), () => { linkedDeer.RunAway(left); });
            }

            Destroy(gameObject, destroyTime);
        }

        private void Idle(bool left) {
            rigidbody2D.velocity = Vector2.zero;
            animator.SetInteger("Animation", 0);
            animator.SetInteger("Direction", left ? 1 : 0);
            // Starting at a random point in the idle clip keeps neighbouring deer out of step.
            animator.Play(left ? "Base Layer.IdleWest" : "Base Layer.IdleEast", 0, Random.Range(0f, 1f));
        }
    }
}
