/*
 * A plain pairing of a damage receiver with a cooldown value.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Wish
{
	public class ReceiverHitCooldown {
		public IDamageReceiver damageReceiver;
		public float cooldown;
	}
}
