namespace Wish
{
	/// <summary>
	/// The state of a farm plot; the values are the bytes TileManager.onFarm sends (0 blank,
	/// 1 farmable, 2 hoed, 3 watered), which other players cast back to this type.
	/// </summary>
	public enum FarmingTileInfo
	{
		Blank,
		Farmable,
		Hoed,
		Watered,
	}
}
