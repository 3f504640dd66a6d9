namespace Wish
{
	public enum WaterType
	{
	}
}
