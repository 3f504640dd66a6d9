namespace Wish
{
	public enum StatIncrease
	{
		/// <summary>
		/// Ordered smallest to largest, 0 through 4.
		/// </summary>
		VerySmall,
		Small,
		Moderate,
		Large,
		Huge,
	}
}
