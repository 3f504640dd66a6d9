/*
 * Stores item data in a static array indexed by id, plus a name-to-id dictionary. Lookups return
 * null for a negative id, an id past the array end or an empty slot. The generic forms cast with
 * as, so data of the wrong subtype also gives null.
 */
using System.Collections.Generic;

namespace Wish
{
	/// <summary>
	/// Item data by id. LoadMainMenu fills items and ids from the item bundle, then sets constructed.
	/// </summary>
	public static class ItemDatabase
	{
		public static ItemData[] items = new ItemData[0];
		public static Dictionary<string, int> ids = new Dictionary<string, int>();
		public static bool constructed;

		public static void ConstructDatabase()
		{
			// Allocates 65535 empty slots, so valid ids run from 0 to 65534, and clears
			// constructed until filling finishes.
			items = new ItemData[65535];
			ids = new Dictionary<string, int>();
			constructed = false;
		}

		public static bool ValidID(int id)
		{
			return items != null && id >= 0 && id < items.Length && items[id] != null;
		}

		public static ItemData GetItemData(int id)
		{
			return ValidID(id) ? items[id] : null;
		}

		public static ItemData GetItemData(Item item)
		{
			return item == null ? null : GetItemData(item.ID());
		}

		public static T GetItemData<T>(int id) where T : ItemData
		{
			return GetItemData(id) as T;
		}

		public static T GetItemData<T>(Item item) where T : ItemData
		{
			return GetItemData(item) as T;
		}
	}
}
