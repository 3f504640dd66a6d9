/*
 * Four forage types: None 0, Ocean 1, TreasureChest 2, OceanTreasureChest 3.
 */
namespace Wish
{
	public enum ForageType
	{
		None,
		Ocean,
		TreasureChest,
		OceanTreasureChest,
	}
}
