/*
 * Eleven armor types, numbered from Hat at 0 to Keepsake at 10.
 */
namespace Wish
{
	public enum ArmorType
	{
		Hat,
		Top,
		Bottom,
		Chest,
		Event,
		Pants,
		Gloves,
		Back,
		Ring,
		Amulet,
		Keepsake,
	}
}
