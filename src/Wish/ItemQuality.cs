/*
 * Quality levels with None as zero; Item.QualitySellPriceMultiplier raises Rare and above.
 */
namespace Wish
{
	public enum ItemQuality
	{
		None,
		Normal,
		Rare,
		Epic,
		Legendary,
	}
}
