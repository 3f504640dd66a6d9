namespace Wish
{
	public enum ForageType
	{
		Ocean,
		TreasureChest,
		OceanTreasureChest,
	}
}
