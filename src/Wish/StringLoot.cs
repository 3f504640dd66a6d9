using System;

namespace Wish
{
	[Serializable]
	public class StringLoot
	{
		public string drop;
		public float dropChance;
	}
}
