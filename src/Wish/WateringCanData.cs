using System;

namespace Wish
{
	[Serializable]
	public class WateringCanData : ItemData
	{
		public int waterCapacity;

		// A can is a WateringCanItem, so it carries its own water amount (full when new).
		public override Item GetItem()
		{
			return new WateringCanItem(id);
		}

		public override Item GenerateItem()
		{
			return new WateringCanItem(id);
		}
	}
}
