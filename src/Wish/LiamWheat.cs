/*
 * A wheat plant that is destroyed by any hit, plays a crop-hit sound, increments the per-character
 * LiamWheatCutCount progress value before raising onCutLiamWheat, and reports one point of damage.
 */
using UnityEngine;

namespace Wish
{
    public class LiamWheat : Plant, IDamageReceiver
    {
        public static UnityEngine.Events.UnityAction onCutLiamWheat;

        public DamageHit ReceiveDamage(DamageInfo damageInfo)
        {
            AudioManager.Instance.PlayOneShot(SingletonBehaviour<Prefabs>.Instance.cropHit, transform.position, 0.25f, 0.1f);
            Destroy(gameObject);
            SingletonBehaviour<GameSave>.Instance.SetProgressIntCharacter("LiamWheatCutCount", SingletonBehaviour<GameSave>.Instance.GetProgressIntCharacter("LiamWheatCutCount") + 1);
            onCutLiamWheat?.Invoke();
            return new DamageHit { hit = true, damageTaken = 1 };
        }

        public Vector3 HitPosition => transform.position + new Vector3(0.5f, 0.35355338f, -0.35355338f);
    }
}
