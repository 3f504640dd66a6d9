using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum DamageType
	{
		Pickaxe,
		Player,
		Enemy,
		Projectile,
		PlayerBleed,
		Heal,
		UseMana,
	}
}
