/*
 * Five rarity grades from Common (0) up to Legendary (4).
 */
namespace Wish
{
	public enum ItemRarity
	{
		Common,
		Uncommon,
		Rare,
		Epic,
		Legendary,
	}
}
