namespace Wish
{
	public enum FertilizerType
	{
		Water1,
		Water2,
		Fire1,
		Fire2,
		None,
		Earth1,
		Earth2,
	}
}
