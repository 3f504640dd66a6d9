/*
 * Melee weapon whose swing runs through the Weapon base's Attack. Each LateUpdate it copies swing
 * state and facing into the Animator.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish {
    public class Sword : Weapon {
        private SpriteRenderer _spriteRenderer;
        private Animator _animator;
        
        protected virtual void Awake() {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _animator = GetComponent<Animator>();
        }
        
        protected virtual void Start() {
            _ = player.IsOwner;
        }

        protected virtual void LateUpdate() {
            _animator.SetBool("Swinging", Attacking);
            _animator.SetInteger("Direction", (int) player.facingDirection);
        }
        
        // Attack
        public override void Use1() {
            var offset = GetOffset();
            if (Attack(offset)) {
                // The sword sends no extra data, so other clients get only the offset, with null
                // metadata.
                Player.useEvent?.Invoke(offset, null);                
            }
        }
    }
}
