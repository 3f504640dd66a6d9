namespace Wish
{
	public enum WaterType
	{
		None,
		Water,
	}
}
