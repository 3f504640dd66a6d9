using System;

namespace Wish
{
	[Serializable]
	public struct StringLoot
	{
		public string drop;
		/// <summary>
		/// A chance for this drop; its scale is set by the code that reads it.
		/// </summary>
		public float dropChance;
	}
}
