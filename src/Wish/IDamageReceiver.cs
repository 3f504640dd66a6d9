/*
 * Lets damage be applied to an object, returning a DamageHit, and exposes a hit position.
 */
using UnityEngine;

namespace Wish
{
	public interface IDamageReceiver
	{
		DamageHit ReceiveDamage(DamageInfo damageInfo);
		Vector3 HitPosition { get; }
	}
}
