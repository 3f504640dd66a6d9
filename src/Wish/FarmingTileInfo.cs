namespace Wish
{
	public enum FarmingTileInfo
	{
		Watered,
		Farmable,
		Hoed,
		Blank,
	}
}
