/*
 * Serializable pair of a stat type and its increase.
 */
using System;

namespace Wish
{
	[Serializable]
	public class PermanentFoodStat
	{
		public StatType stat;
		public StatIncrease increase;
	}
}
