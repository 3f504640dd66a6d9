namespace Wish
{
	public enum TileInfo
	{
		/// <summary>
		/// Blank is the only member and has the value 0.
		/// </summary>
		Blank,
	}
}
