/*
 * Eight item kinds; Item.GetHashCode multiplies this value by 397.
 */
namespace Wish
{
	public enum ItemType
	{
		Pet,
		Normal,
		Armor,
		Animal,
		WateringCan,
		Crop,
		Fish,
		Food,
	}
}
