/*
 * Applies damage from 2D trigger contacts to any object that has an IDamageReceiver, then plays
 * hit audio and particles. Each receiver hit is stored in _enemiesHit with a cooldown that Update
 * counts down. While that entry exists, neither this source nor any source that lists it in
 * connectedDamageSources hits that receiver again. For the local player, damage is built from the
 * stat user's stats; with no stat user, a plain roll in _damageRange is used. Sources set up for a
 * non-local player apply no damage and record no cooldown, but still play the hit effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wish
{
    public class DamageSource : MonoBehaviour
    {
        [SerializeField]
        protected DamageType _damageType;

        [SerializeField]
        protected HitType _hitType;

        /// <summary>
        /// x is the lowest and y the highest damage roll, before multipliers.
        /// </summary>
        [SerializeField]
        public Vector2 _damageRange = new Vector2(5, 10);

        [SerializeField]
        protected float _hitCooldown = 0.1f;

        [SerializeField]
        protected float _knockBack = 1;

        [SerializeField]
        protected float _power = 0;

        [SerializeField]
        protected AudioClip _hitAudioClip;

        [SerializeField]
        protected List<GameObject> _hitParticles;

        [SerializeField]
        public bool scaleBasedOnMana;

        [HideInInspector]
        public float damageMultiplier = 1f;

        protected bool fromLocalPlayer = true;

        protected IStatUser _statUser;

        protected List<ReceiverHitCooldown> _enemiesHit = new List<ReceiverHitCooldown>();

        // Used for things like poison. The animator damage source should have all the connected projectiles that should also count.
        public List<DamageSource> connectedDamageSources = new List<DamageSource>();

        protected virtual void Update()
        {
            // Counts each cooldown down by frame time and drops expired entries and destroyed
            // receivers; i-- stops the loop from skipping the element that shifts into the removed
            // slot.
            for (int i = 0; i < _enemiesHit.Count; i++)
            {
                _enemiesHit[i].cooldown -= Time.deltaTime;

                if (_enemiesHit[i].cooldown <= 0 || _enemiesHit[i].damageReceiver == null)
                {
                    _enemiesHit.RemoveAt(i);
                    i--;
                }
            }
        }

        protected virtual void OnEnable()
        {
            // Clearing on enable lets a re-enabled source hit targets again at once instead of
            // waiting out old cooldowns.
            _enemiesHit.Clear();
        }

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            // Enter and stay share one path; the cooldown list, not the trigger event, limits how
            // often a receiver that stays in the trigger is hit.
            OnTriggerStay2D(collision);
        }

        protected virtual void OnTriggerStay2D(Collider2D collision)
        {
            if (!enabled)
                return;

            HitCharacter(collision.gameObject);
        }

        protected virtual void HitCharacter(GameObject enemy)
        {
            IDamageReceiver receiver = enemy.GetComponent<IDamageReceiver>();

            if (receiver == null)
                return;

            // Mana-scaled sources always take their stats from the local Player, whatever
            // SetStatUser set.
            if (scaleBasedOnMana)
                _statUser = Player.Instance;

            DamageHit damageHit = null;

            if (fromLocalPlayer)
            {
                if (_enemiesHit.Any(x => x.damageReceiver == receiver))
                    return;

                foreach (DamageSource connectedDamageSource in connectedDamageSources)
                {
                    if (connectedDamageSource._enemiesHit.Any(x => x.damageReceiver == receiver))
                        return;
                }

                if (_statUser != null && fromLocalPlayer)
                {
                    // These stats are chances from 0 to 1 compared against Random.value, so a Crit
                    // of 0.25 crits about a quarter of hits.
                    bool crit = _statUser.GetStat(StatType.Crit) > UnityEngine.Random.value;
                    bool stun = _statUser.GetStat(StatType.StunChance) > UnityEngine.Random.value;

                    float extraDamage = damageMultiplier;

                    if (scaleBasedOnMana)
                        extraDamage *= 1 + _statUser.GetStat(StatType.Mana) / (100 * 1.5f);

                    // Example with range (5, 10), Accuracy 0.5, multiplier 1, FlatDamage 2 and
                    // AttackDamage 20: the low end rises to Lerp(5, 10, 0.5) = 7.5, a roll of 8
                    // plus 2 gives 10, ×1.2 gives 12, and a crit makes 18. Mana-scaled sources
                    // skip the AttackDamage factor and grow extraDamage instead; for example, Mana
                    // 150 gives 1 + 150/150 = 2×.
                    DamageInfo damageInfo = new DamageInfo()
                    {
                        damage = (UnityEngine.Random.Range(Mathf.Lerp(_damageRange.x, _damageRange.y, _statUser.GetStat(StatType.Accuracy)), _damageRange.y)
                        * extraDamage
                        + _statUser.GetStat(StatType.FlatDamage))
                        * (scaleBasedOnMana ? 1 : (1 + (_statUser.GetStat(StatType.AttackDamage) * 0.01f)))
                        * (crit ? 1.5f : 1),
                        damageType = _damageType,
                        hitType = _hitType,
                        hitPoint = transform.position,
                        knockBack = _knockBack * (1 + _statUser.GetStat(StatType.Knockback)),
                        sender = Player.Instance.transform,
                        crit = crit,
                        power = _power,
                        stun = stun,
                        level = GameSave.Instance.CurrentSave.characterData.professions[ProfessionType.Combat].level,
                    };

                    if ((Player)_statUser == Player.Instance)
                    {
                        ModifyDamageSourceFromSkills(damageInfo);

                        if (receiver is IBuffReceiver buffReceiver)
                            ApplyDebuffs(damageInfo, buffReceiver, enemy.GetComponent<Entity>());

                        if (receiver is EnemyAI)
                            Player.Instance.Hit(Time.time);
                    }

                    damageHit = receiver.ReceiveDamage(damageInfo);
                }
                else
                {
                    // Without a stat user there is no crit, no stun, no stat scaling and no
                    // knockback bonus, and level is fixed at 1.
                    damageHit = receiver.ReceiveDamage(new DamageInfo()
                    {
                        damage = UnityEngine.Random.Range(_damageRange.x, _damageRange.y) * damageMultiplier,
                        damageType = _damageType,
                        hitType = _hitType,
                        hitPoint = transform.position,
                        knockBack = _knockBack,
                        sender = Player.Instance.transform,
                        crit = false,
                        power = _power,
                        level = 1
                    });
                }

                Player player = receiver as Player;

                // When an enemy damage source on the EnemyDamageSource layer strikes the local
                // player, the hit is also reported to that player.
                if (player != null && player == Player.Instance && _damageType == DamageType.Enemy && gameObject.layer == LayerMask.NameToLayer("EnemyDamageSource"))
                    Player.Instance.Hit(Time.time);

                // Registered after the damage is applied, so repeated trigger-stay calls skip this
                // receiver until _hitCooldown seconds have passed.
                _enemiesHit.Add(new ReceiverHitCooldown() { cooldown = _hitCooldown, damageReceiver = receiver });
            }

            if (_hitAudioClip)
                AudioManager.Instance.PlayOneShot(_hitAudioClip, transform.position, 0.1f);

            // A null damageHit, as on the non-local path, counts as a hit for the particles and
            // OnSuccesfulHit.
            if (damageHit == null || damageHit.hit)
            {
                if (_hitParticles != null && _hitParticles.Count > 0)
                {
                    // Places particles within ±0.25 horizontally and ±0.125 vertically around a
                    // point 0.25 below the receiver's HitPosition; the z offset moves opposite to
                    // the y jitter.
                    Vector2 slightOffset = new Vector2(UnityEngine.Random.Range(-0.25f, 0.25f), UnityEngine.Random.Range(-0.125f, 0.125f));
                    ParticleManager.Instance.InstantiateAnimation(_hitParticles[UnityEngine.Random.Range(0, _hitParticles.Count)], receiver.HitPosition + new Vector3(slightOffset.x, -0.25f + slightOffset.y, -0.25f - slightOffset.y));
                }
            }

            if (damageHit == null || damageHit.hit)
                OnSuccesfulHit();
        }

        public void SetStatUser(IStatUser statUser)
        {
            _statUser = statUser;
            // If the stat user is a Player that is not the owner here, this source's object is
            // destroyed.
            if (_statUser is Player player && !player.IsOwner)
                Destroy(gameObject);
                
        }

        public void SetupForNonLocalPlayer()
        {
            fromLocalPlayer = false;
        }

        public virtual void OnSuccesfulHit()
        {
        }

        /// <summary>
        /// Lets other code mark a receiver as already hit, so this source and any source connected
        /// to it skip that receiver for _hitCooldown seconds.
        /// </summary>
        public void AddEnemyHit(IDamageReceiver receiver)
        {
            _enemiesHit.Add(new ReceiverHitCooldown() { cooldown = _hitCooldown, damageReceiver = receiver });
        }

        private void ModifyDamageSourceFromSkills(DamageInfo damageInfo)
        {
            float damageMultiplier = 1f;
            damageInfo.damage *= damageMultiplier;
        }

        private void ApplyDebuffs(DamageInfo damageInfo, IBuffReceiver buffReceiver, Entity entity)
        {
            float damageMultiplier = 1f;
            damageInfo.damage *= damageMultiplier;
        }

        public void SetDamageType(DamageType damageType)
        {
            _damageType = damageType;
        }
    }
}
