namespace Wish
{
	/// <summary>
	/// Ground is the only value and, as zero, the default.
	/// </summary>
	public enum PlacementType
	{
		Ground,
	}
}
