/*
 * Adds a held weapon whose attacks temporarily take over the player's movement. Attack starts two
 * coroutines: one sets the player's facing and adds speed and jump multiplier entries until the
 * attack animation ends, and the other blocks new attacks for a lockout period. Both periods are
 * divided by AttackSpeed. Update changes the multiplier values each frame while an attack is
 * active. FinishAttackAnimation and OnDisable remove the entries again.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish {
    public class Weapon : UseItem {
        [Header("Weapon Settings")]
        [SerializeField] protected float _moveSpeedWhileAttacking = 1f;
        [SerializeField] protected float _jumpHeightWhileAttacking = 1f;
        [SerializeField] protected float _attackLockout = 0.5f;
        [Space]
        [SerializeField] protected List<DamageSource> _damageSources = new List<DamageSource>();
        [SerializeField] protected WeaponType _weaponType;
        [Header("Animation Setttings")]
        [SerializeField] protected bool _useAnimation = true;
        [ShowIf("_useAnimation", true)] [SerializeField] protected AnimationClip _attackAnimation;
        [HideIf("_useAnimation", true)] [SerializeField] protected float _animationLength;
        [SerializeField] protected float _frameRate = 12f;
        [SerializeField] protected WeaponHold _weaponHold;
        [SerializeField] protected AudioClip _swingAudio;
        [SerializeField] protected SwingAnimation _swingAnimation;

        protected bool _attacking;
        protected bool _canAttack = true;
        protected FloatRef speedFloatRef;
        protected FloatRef jumpFloatRef;
        protected Coroutine _attackAnimationRoutine;

        protected virtual float AttackLockout => _attackLockout;
        
        /// <summary>
        /// For example, a 0.6 s clip at an attack speed of 1.5 gives 0.4 s. A result of -1 makes
        /// the animation routine wait without end.
        /// </summary>
        protected virtual float AttackAnimationDuration => (_useAnimation ? _attackAnimation.Duration : _animationLength) / AttackSpeed();

        public WeaponHold WeaponHold => _weaponHold;
        public SwingAnimation SwingAnimation => _swingAnimation;
        public bool Attacking => _attacking;

        public override bool Using => Attacking;

        /// <summary>
        /// Frame rate is measured against 12. A melee weapon with a stat of 1.5 at 12 fps gives
        /// 1.5, and any other weapon type at 24 fps gives 2.
        /// </summary>
        public float AttackSpeed() {
            var weaponMultiplier = 1;

            return _weaponType switch {
                WeaponType.Melee => player.GetStat(StatType.AttackSpeed) * _frameRate / 12 * weaponMultiplier,
                _ => _frameRate / 12 * weaponMultiplier
            };
        }
        
        public override void SetPlayer(Player player) {
            base.SetPlayer(player);

            // Remove damage source if not owner
            if (!player.IsOwner) {
                var source = GetComponent<DamageSource>();

                if (source)
                    Destroy(source);
            }
        }

        protected virtual void OnEnable() {
            foreach (var damageSource in _damageSources)
                damageSource.SetStatUser(Player.Instance);

            // Coroutines stop on disable, so stale attack flags could otherwise survive
            // re-enabling.
            _attacking = false;
            _canAttack = true;
        }

        protected virtual bool Attack(Vector2 offset, bool ignoreCanAttack = false) {
            if ((!ignoreCanAttack && !_canAttack) || !isActiveAndEnabled)
                return false;

            // The previous attack is finished first so that its multiplier entries leave the
            // player's lists. Otherwise the fields below would be overwritten while the old
            // entries stayed in the lists.
            if (_attackAnimationRoutine != null) {
                StopCoroutine(_attackAnimationRoutine);
                FinishAttackAnimation();
            }

            _attackAnimationRoutine = StartCoroutine(AttackAnimationRoutine(GetAttackDirection(offset)));
            StartCoroutine(AttackLockoutRoutine());

            return true;
        }

        protected IEnumerator AttackLockoutRoutine() {
            _canAttack = false;
            // For example, a 0.5 s lockout at an attack speed of 2 blocks new attacks for 0.25 s.
            yield return new WaitForSeconds(AttackLockout / AttackSpeed());
            _canAttack = true;
        }

        protected IEnumerator AttackAnimationRoutine(Direction facingDirection) {
            _attacking = true;
            player.overrideFacingDirection = true;
            player.facingDirection = facingDirection;
            speedFloatRef = new FloatRef { value = _moveSpeedWhileAttacking };
            jumpFloatRef = new FloatRef { value = _jumpHeightWhileAttacking };
            player.moveSpeedMultipliers.Add(speedFloatRef);
            player.jumpMultipliers.Add(jumpFloatRef);

            if (_swingAudio) {
                AudioManager.Instance.PlayOneShot(_swingAudio, transform.position, 0.45f, 0.1f, 1f, 1f);
            }

            // A duration of -1 keeps the attack active until another Attack or OnDisable stops it.
            if (AttackAnimationDuration == -1) {
                while (true)
                    yield return null;
            }

            yield return new WaitForSeconds(AttackAnimationDuration);

            FinishAttackAnimation();
        }

        protected virtual void Update() {
            if (speedFloatRef != null)
                speedFloatRef.value = Mathf.Lerp(speedFloatRef.value, player.Grounded ? 0 : _moveSpeedWhileAttacking, Time.deltaTime * 8);

            if (jumpFloatRef != null) {
                // Weapons set to 0.3 or less cannot jump while grounded.
                if (player.Grounded && _jumpHeightWhileAttacking <= 0.3f)
                    jumpFloatRef.value = 0;
                else
                    jumpFloatRef.value = _jumpHeightWhileAttacking;
            }
        }

        public override void ReceiveUseEvent(Vector2 mousePosition, byte[] meta) {
            // Incoming use events skip the lockout check, and their meta bytes are not used.
            Attack(mousePosition, true);
        }

        protected virtual void OnDisable() {
            // Coroutines stop on disable, so this cleanup replaces FinishAttackAnimation when the
            // weapon is disabled mid-attack.
            player.overrideFacingDirection = false;
            player.moveSpeedMultipliers.Remove(speedFloatRef);
            player.jumpMultipliers.Remove(jumpFloatRef);
        }

        protected virtual Direction GetAttackDirection(Vector2 direction) {
            Direction facing;

            // Main axis is X
            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y / Mathf.Sqrt(2))) {
                facing = Mathf.Sign(direction.x) == 1 ? Direction.MouseRight : Direction.MouseLeft;
            }
            // Main axis is Y
            else {
                // Mathf.Sign returns 1 for zero, so a zero vector gives MouseUp.
                facing = Mathf.Sign(direction.y) == 1 ? Direction.MouseUp : Direction.MouseDown;
            }
                

            return facing;
        }

        protected void FinishAttackAnimation() {
            player.overrideFacingDirection = false;

            _attacking = false;

            player.moveSpeedMultipliers.Remove(speedFloatRef);
            player.jumpMultipliers.Remove(jumpFloatRef);
        }
    }
}
