/*
 * A decoration that reacts to every hit with particles, a hurt animation and floating damage text,
 * then advances per-character progress counters and flags in GameSave. It has no health, and each
 * hit reports the full damage as taken.
 */
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Wish
{
    public class TargetDummy : Decoration, IDamageReceiver
    {
        private Animator _animator;
        [SerializeField] private ParticleSystem _dummyParticles;
        
        private void Start()
        {
            // The Animator is looked up once among the children, and ReceiveDamage uses it.
            _animator = GetComponentInChildren<Animator>();
        }

        public DamageHit ReceiveDamage(DamageInfo damageInfo)
        {
            // Particles and damage text spawn at fixed offsets from the dummy; the text's x offset
            // is random between 0.5 and 1.5.
            ParticleManager.Instance.InstantiateParticle(_dummyParticles, transform.position + new Vector3(1.10f, 0.85f, -0.85f));
            _animator.SetTrigger("Hurt");
            FloatingTextManager.Instance.SpawnFloatingDamageText((int) damageInfo.damage, transform.position + new Vector3(0.5f + Random.Range(0, 1f), 3), DamageType.Player, damageInfo.crit);
            // Every hit adds one to HitDummy; once the count reaches 5, HitDummy3Times is set, and
            // later hits set it again.
            GameSave.Instance.SetProgressIntCharacter("HitDummy", GameSave.Instance.GetProgressIntCharacter("HitDummy") + 1);

            if (GameSave.Instance.GetProgressIntCharacter("HitDummy") >= 5)
            {
                GameSave.Instance.SetProgressBoolCharacter("HitDummy3Times", true);
            }

            // Hits while the player is not grounded also count toward HitDummyAirborne, whose flag
            // is set from the third such hit.
            if (!Player.Instance.Grounded)
            {
                GameSave.Instance.SetProgressIntCharacter("HitDummyAirborne", GameSave.Instance.GetProgressIntCharacter("HitDummyAirborne") + 1);
                
                if (GameSave.Instance.GetProgressIntCharacter("HitDummyAirborne") >= 3)
                {
                    GameSave.Instance.SetProgressBoolCharacter("HitDummy3TimesAirborne", true);
                }
            }

            // Projectile hits have their own count, which sets HitDummy5TimesCrossbow from the
            // fifth hit.
            if (damageInfo.hitType == HitType.Projectile)
            {
                GameSave.Instance.SetProgressIntCharacter("HitDummyCrossbow", GameSave.Instance.GetProgressIntCharacter("HitDummyCrossbow") + 1);
                
                if (GameSave.Instance.GetProgressIntCharacter("HitDummyCrossbow") >= 5)
                {
                    GameSave.Instance.SetProgressBoolCharacter("HitDummy5TimesCrossbow", true);
                }
            }

            return new DamageHit()
            {
                hit = true, damageTaken = damageInfo.damage
            };
        }

        /// <summary>
        /// Each read picks a new random x offset, in the same 0.5 to 1.5 range as the damage text,
        /// at a height of 3.
        /// </summary>
        public Vector3 HitPosition =>  transform.position + new Vector3(0.5f + Random.Range(0, 1f), 3);
    }
}
