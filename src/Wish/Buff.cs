/*
 * Timed effects that an EnemyAI keeps in a list. EnemyAI calls StartBuff once when the buff is
 * received, then calls UpdateBuff and Complete on every physics step until Complete returns true.
 * BleedBuff damages its EnemyAI entity at a fixed interval until its duration runs out.
 */
namespace Wish
{
    public abstract class Buff
    {
        // so all buffs can do this.entity to apply them on some entity
        public Entity entity;
        public abstract void StartBuff();
        public abstract void UpdateBuff();
        public abstract bool Complete();
    }

    public class BleedBuff : Buff
    {
        public float timeBetweenBleeds;
        // damage info to cause the bleed
        public DamageInfo damageInfo;
        public float duration;

        private float bleedTimer;
        private float totalTimer;

        public override void StartBuff()
        {
            totalTimer = duration;
            bleedTimer = timeBetweenBleeds;
        }

        /// <summary>
        /// Both timers count down by fixedDeltaTime because EnemyAI steps buffs from FixedUpdate.
        /// Adding the interval back, rather than resetting the timer, keeps any overshoot. With an
        /// interval of .5 and a duration of 2, bleeds land at about .5, 1, 1.5 and 2 seconds.
        /// </summary>
        public override void UpdateBuff()
        {
            bleedTimer -= UnityEngine.Time.fixedDeltaTime;
            totalTimer -= UnityEngine.Time.fixedDeltaTime;

            if(bleedTimer <= 0)
            {
                bleedTimer += timeBetweenBleeds;
                // Only EnemyAI entities take the bleed damage.
                if(entity is EnemyAI ai)
                {
                    ai.ReceiveDamage(damageInfo);
                }
            }
        }

        public override bool Complete()
        {
            return totalTimer <= 0;
        }
    }
}
