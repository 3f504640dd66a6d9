/*
 * Extends the base AI with health, damage handling, timed buffs and an attack state. ReceiveDamage
 * scales incoming damage and knockback by level and power and picks the chase target. SendDamage
 * then lowers health, pushes the body back, plays hurt effects and calls HandleHealth, which
 * either kills the enemy or schedules a slow heal back to full. A child AggroRange toggles
 * _targetInAttackRange; Chase reads it to switch into Attack, and Attack reads it to fall back to
 * Chase or Wander. Buffs are stepped in FixedUpdate, and an idle sound loop runs from a coroutine
 * started shortly after Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Wish
{
    public class EnemyAI : AI, IDamageReceiver, IBuffReceiver, IDisableOnSceneUnload
    {
        [SerializeField, HeaderAttribute("Enemy Settings")]
        public string enemyName;
        // defaults to enemy name if not set
        [SerializeField]
        protected string enemySpawnerName;
        [SerializeField]
        protected float _health = 100;
        [SerializeField]
        protected float _experience = 25;
        /// <summary>
        /// Compared with the attacker's level to scale damage and with its power to scale
        /// knockback. Its integer part is shown on the health canvas.
        /// </summary>
        [SerializeField]
        protected float _powerLevel;
        [SerializeField]
        protected float defense;
        [SerializeField]
        protected bool _hasAttack;
        [SerializeField]
        protected bool _attacking;
        /// <summary>
        /// Zero or less turns off sideways movement in Chase; larger values widen it.
        /// </summary>
        [SerializeField]
        protected float strafeRate;
        [SerializeField]
        protected AggroRange _attackRange;
        [SerializeField, SpaceAttribute]
        protected List<AudioClip> _hitAudioClips;
        [SerializeField]
        protected List<AudioClip> _idleAudioClips;

        protected EnemyCanvas enemyCanvas;
        /// <summary>
        /// Health remaining. Health and _health stay at the maximum, and the slider shows
        /// currentHealth / _health.
        /// </summary>
        protected float currentHealth;
        /// <summary>
        /// Pending regeneration tween. SendDamage kills it, so each hit restarts the wait.
        /// </summary>
        protected Tween healTween;

        /// <summary>
        /// Active buffs, stepped in FixedUpdate and dropped once complete.
        /// </summary>
        private List<Buff> _buffs = new List<Buff>();

        public UnityAction<DamageInfo> onReceiveDamage;

        public float Health { get { return _health; } }

        public string EnemySpawnerName
        {
            get
            {
                if (!enemySpawnerName.IsNullOrWhitespace())
                {
                    return enemySpawnerName;
                }
                return enemyName;
            }
        }

        public bool Invincible { get; protected set; }

        /// <summary>
        /// Set while the chase target is inside _attackRange. Chase needs it to enter Attack, and
        /// Attack leaves when it stays false.
        /// </summary>
        protected bool _targetInAttackRange;

        protected override void Awake()
        {
            base.Awake();

            if (_attackRange)
            {
                // Only the current chase target counts; with attackPlayerOnly it must also be
                // Player.Instance.
                _attackRange.OnAggroStart += (IAggroGenerator aggroGenerator) =>
                {
                    if (aggroGenerator.Transform == _chaseTarget)
                    {
                        if (!attackPlayerOnly || (Player)aggroGenerator == Player.Instance)
                        {
                            _targetInAttackRange = true;
                        }
                    }
                };
                _attackRange.OnAggroEnd += (IAggroGenerator aggroGenerator) =>
                {
                    // The Equals(null) and Transform checks also treat destroyed Unity objects as
                    // gone before comparing.
                    if (aggroGenerator != null && !aggroGenerator.Equals(null) && aggroGenerator.Transform != null && aggroGenerator.Transform == _chaseTarget)
                    {
                        _targetInAttackRange = false;
                    }
                };
            }
            // start routine for sounds
            DOVirtual.DelayedCall(UnityEngine.Random.Range(1f, 4f), () => {
                // The random one-to-four-second delay staggers idle sounds between enemies. This
                // check skips the start if the enemy was destroyed or deactivated in the meantime.
                if (this != null && gameObject && gameObject.activeInHierarchy)
                {
                    StartCoroutine(SoundRoutine());
                }
            });

            currentHealth = _health;
            enemyCanvas = GetComponentInChildren<EnemyCanvas>();
            if (enemyCanvas)
            {
                // The canvas slider is taken from this enemy's children and starts full.
                enemyCanvas.healthSlider = GetComponentInChildren<Slider>();
                enemyCanvas.healthSlider.value = 1;
                enemyCanvas.level.text = ((int)_powerLevel).ToString();
                enemyCanvas.name.text = enemyName;
            }
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            // ToArray iterates a copy, so completed buffs can be removed from _buffs during the
            // loop.
            foreach (var buff in _buffs.ToArray())
            {
                buff.UpdateBuff();
                if (buff.Complete())
                {
                    _buffs.Remove(buff);
                }
            }
        }

        public virtual DamageHit ReceiveDamage(DamageInfo damageInfo)
        {
            // Enemy-typed damage, a dead enemy or an invincible one returns a miss with zero
            // damage and changes nothing.
            if (damageInfo.damageType == DamageType.Enemy || _dead || Invincible)
            {
                return new DamageHit { hit = false, damageTaken = 0 };
            }
            // Level factor = clamp(1 - (powerLevel - level - 1) / 10, 0, 1). A power level of 5
            // hit at level 2 gives 1 - 0.2 = 0.8. Attackers at powerLevel - 1 or above deal full
            // damage, and a gap of 11 or more deals none. Defense is applied afterwards.
            damageInfo.damage *= Mathf.Clamp(1f - ((_powerLevel - (float)damageInfo.level - 1f) / 10f), 0f, 1f);
            damageInfo.damage = DamageCalculator.CalculateFinalDamage(damageInfo.damage, defense);

            // Any hit that lands makes the sender the chase target.
            _chaseTarget = damageInfo.sender;

            // Factor = clamp(1 + (power - powerLevel) / 5, .25, 1). Power 3 against power level 5
            // gives 0.6. The result never exceeds the knockBack that was sent.
            float knockback = damageInfo.knockBack * Mathf.Clamp(1 + (damageInfo.power - _powerLevel) / 5, .25f, 1);

            damageInfo.knockBack = knockback;
            // Hits under a tenth of maximum health keep only a tenth of their knockback (for
            // example, 8 damage against 100 health). Reaching the .25 thresholds below then takes
            // ten times the knockback.
            if (damageInfo.damage < Health * .1f)
            {
                damageInfo.knockBack *= .1f;
            }
            // A wandering enemy always turns to chase; an attacking one is interrupted only by
            // knockback above .25.
            if (_aiState == AIState.Wander || (_aiState == AIState.Attack && damageInfo.knockBack > .25f))
            {
                animation = 0;
                SetAIState(AIState.Chase);
            }

            // damageInfo has been rescaled in place, so onReceiveDamage listeners see the final
            // damage and knockback.
            SendDamage(damageInfo.damage, damageInfo.hitPoint, damageInfo.knockBack, damageInfo.damageType, damageInfo.stun, damageInfo.crit);
            onReceiveDamage?.Invoke(damageInfo);
            return new DamageHit { hit = true, damageTaken = damageInfo.damage };
        }

        /// <summary>
        /// Called at the end of every SendDamage.
        /// </summary>
        protected virtual void HandleHealth(bool fromLocalPlayer = true)
        {
            if (currentHealth <= 0)
            {
                Die(fromLocalPlayer);
                if (enemyCanvas)
                {
                    enemyCanvas.gameObject.SetActive(false);
                }
            }
            else if (enemyCanvas)
            {
                // With health left and a canvas, health tweens back to full over one second after
                // 15 seconds without a hit. Enemies without a canvas do not regenerate this way.
                healTween = DOVirtual.DelayedCall(15, () =>
                {
                    healTween = DOVirtual.Float(currentHealth, _health, 1, (x) =>
                    {
                        currentHealth = x;
                        if (enemyCanvas)
                        {
                            enemyCanvas.healthSlider.value = Mathf.Clamp(currentHealth / _health, 0, 1);
                        }
                    }).SetEase(Ease.OutQuad).OnComplete(() => { });
                });
            }
        }

        public void SendDamage(float damage, Vector3 hitPoint, float knockBack, DamageType damageType, bool stun, bool crit, bool fromLocalPlayer = true)
        {
            // There is no lower clamp: health can go negative, and HandleHealth treats any value
            // at or below zero as death.
            currentHealth -= damage;
            if (enemyCanvas)
            {
                // Cancels any pending regeneration, so the heal wait restarts from this hit.
                healTween?.Kill();
                enemyCanvas.healthSlider.DOValue(Mathf.Clamp(currentHealth / _health, 0, 1), .125f);
            }
            // Falls back to the enemy's own position when there is no enemyCanvas.
            FloatingTextManager.Instance.SpawnFloatingDamageText((int)damage, (enemyCanvas ? enemyCanvas.transform.position : transform.position) + Vector3.up, damageType, crit);

            // Enemy, Player and Projectile damage cause knockback and hurt effects. PlayerBleed
            // only lowers health and shows the number.
            switch (damageType)
            {
                case DamageType.Enemy:
                case DamageType.Player:
                case DamageType.Projectile:
                    // Pushes away from the hit point, with the hit point's z folded into y and the
                    // graphics height offset applied. Speed is 8 * knockBack / 1.3, about 6.15 per
                    // unit of knockback.
                    _rigidBody.velocity = (Vector2)((transform.position - new Vector3(hitPoint.x, hitPoint.y - hitPoint.z) + new Vector3(0, -graphics.localPosition.z / Mathf.Sqrt(2))).normalized * 8 * knockBack / 1.3f);

                    // Knockback of .25 or more plays hurt animation 3 and shows stun particles:
                    // for 1 second when stun is set, .35 seconds otherwise.
                    if (knockBack >= .25f)
                    {
                        SetAnimationState(3, stun ? 1f : .35f);
                        float statusTimer = stun ? 1f : .35f;
                        _hurtTimer.UpdateValue(statusTimer);
                        ParticleManager.Instance.InstantiateAnimation(SingletonBehaviour<Prefabs>.Instance.stunParticles, (enemyCanvas ? enemyCanvas.healthSlider.transform.position : transform.position) + new Vector3(0, -.25f, .2f), statusTimer);
                    }
                    if (_hitAudioClips != null && _hitAudioClips.Count > 0)
                    {
                        AudioManager.Instance.PlayOneShot(Utilities.RandomItem(_hitAudioClips), graphics.transform.position, .125f);
                    }
                    break;
                case DamageType.PlayerBleed:
                    break;
            }

            HandleHealth(fromLocalPlayer);
        }

        /// <summary>
        /// A point above the graphics, raised by Height / 1.75 and shifted by the same amount
        /// toward negative z.
        /// </summary>
        public Vector3 HitPosition { get { return graphics.transform.position + new Vector3(0, Height / 1.75f, -Height / 1.75f); } }

        protected override void Die(bool fromLocalPlayer = true)
        {
            // The _dead guard makes repeated deaths do nothing, so experience and the kill counter
            // are each added once.
            if (_dead)
            {
                return;
            }
            base.Die(fromLocalPlayer);
            if (fromLocalPlayer)
            {
                Player.Instance.AddEXP(ProfessionType.Combat, _experience);
                // Quest.StartQuest reads this '<enemyName>killed' counter as the starting count
                // for kill requirements.
                SingletonBehaviour<GameSave>.Instance.SetProgressFloat(enemyName + "killed", SingletonBehaviour<GameSave>.Instance.GetProgressFloat(enemyName + "killed") + 1);
            }
        }

        /// <summary>
        /// Runs each tick in the Attack state. The enemy stands still with attack animation 5 while
        /// AIFSM.timeInState decides when to leave.
        /// </summary>
        protected virtual void Attack()
        {
            animation = 5;
            targetVelocity = Vector2.zero;
            _rigidBody.velocity = Vector2.zero;

            // Out of attack range for over 3 seconds returns to Chase. Out of overall range for
            // over 2 seconds drops the target and wanders. Otherwise the animation resets after 4
            // seconds, and at 6 seconds the timer wraps to 0, repeating the attack cycle.
            if (!_targetInAttackRange && AIFSM.timeInState > 3)
            {
                animation = 0;
                SetAIState(AIState.Chase);
            }
            else if (!_targetInRange && AIFSM.timeInState > 2)
            {
                _chaseTarget = null;
                animation = 0;
                SetAIState(AIState.Wander);
            }
            else if (AIFSM.timeInState > 4)
            {
                animation = 0;
                if (AIFSM.timeInState > 6)
                {
                    AIFSM.timeInState = 0;
                }
            }
        }

        protected override void Chase()
        {
            if (_chaseTarget)
            {
                // A target outside the base range for more than 8 seconds of chasing is dropped.
                if (!_targetInRange && AIFSM.timeInState > 8)
                {
                    _chaseTarget = null;
                    SetAIState(AIState.Wander);
                }
                else
                {
                    // instead of traveling straight to chase target, travel to them with an offset
                    Vector2 direction = (Vector2)(_chaseTarget.position - transform.position);
                    float dist = direction.magnitude;
                    direction = direction.normalized;

                    if (strafeRate > 0)
                    {
                        // Noise is mapped with *2-1, then its size is lifted into .4 to 1 with the
                        // sign kept. Strafing therefore never fades to nothing, and it switches
                        // sides when the noise changes sign.
                        float noise = Noise.GetNoise(Time.timeSinceLevelLoad / _wanderSmoothness, _randomID, 0);
                        noise = noise * 2 - 1;
                        noise = Mathf.Lerp(.4f, 1, Mathf.Abs(noise)) * Mathf.Sign(noise);
                        // The strafe is the perpendicular (y, -x) of the heading.
                        Vector2 strafe = new(direction.y, -direction.x);
                        // Another enemy within 1.5 units along the strafe or the heading cuts that
                        // component to a fifth, which spreads groups apart.
                        strafe *= Physics2D.Raycast(transform.position, strafe, 1.5f, 1 << LayerMask.NameToLayer("Enemy")) ? .2f : 1;
                        direction *= Physics2D.Raycast(transform.position, direction, 1.5f, 1 << LayerMask.NameToLayer("Enemy")) ? .2f : 1;
                        // Strafe weight = Mathf.Lerp(2, 0, dist² / 4): 2 at the target, 1.5 at
                        // distance 1, and 0 from distance 2 onward, so enemies only circle when
                        // close.
                        direction += (strafe * noise) * Mathf.Lerp(2, 0, dist * dist / 4) * strafeRate;
                    }

                    // Within .8 units the enemy stops moving.
                    targetVelocity = dist < .8f ? Vector2.zero : direction.normalized * _chaseMoveSpeed;
                    // Switching to Attack needs _hasAttack, the attack-range flag and more than 2
                    // seconds spent chasing.
                    if (_hasAttack && _targetInAttackRange && AIFSM.timeInState > 2)
                    {
                        SetAIState(AIState.Attack);
                    }
                }
            }
            else
            {
                SetAIState(AIState.Wander);
            }
        }

        protected override void RegisterAIActions()
        {
            base.RegisterAIActions();
            _aiActions.Add(AIState.Attack, Attack);
        }

        /// <summary>
        /// Plays a random idle clip if any exist, waits 3 to 5 seconds, then starts itself again,
        /// looping for as long as the coroutine keeps running.
        /// </summary>
        IEnumerator SoundRoutine()
        {
            if (_idleAudioClips != null && _idleAudioClips.Count > 0)
            {
                AudioManager.Instance.PlayOneShot(Utilities.RandomItem(_idleAudioClips), graphics.transform.position, .075f);
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 5f));
            StartCoroutine(SoundRoutine());
        }

        /// <summary>
        /// StartBuff runs after the buff is added, so its timers are set before its first
        /// FixedUpdate step.
        /// </summary>
        public void ReceiveBuff(Buff buff)
        {
            _buffs.Add(buff);
            buff.StartBuff();
        }

        /// <summary>
        /// Acts only when despawnOffScene is set and the enemy's Scene matches the active scene
        /// name. In multiplayer only the owner raises onDisable; otherwise the object is destroyed.
        /// </summary>
        public void Disable()
        {
            if (despawnOffScene)
            {
                if (Scene.Equals(ScenePortalManager.ActiveSceneName))
                {
                    if (GameManager.Multiplayer)
                    {
                        if (IsOwner)
                        {
                            onDisable?.Invoke();
                        }
                    }
                    else
                    {
                        Debug.Log("Destroy from here");
                        Destroy(gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Needs a chase target with an Entity component, which the thorn is aimed at.
        /// </summary>
        public void SpawnThorn()
        {
            SingletonBehaviour<ProjectileManager>.Instance.SpawnThorn(this, _chaseTarget.GetComponent<Entity>());
        }

        public int Order { get { return 50; } }
    }
}
