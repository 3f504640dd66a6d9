namespace Wish
{
	public enum TownType
	{
		/// <summary>
		/// Values follow declaration order: SunHaven 0, Nelvari 1, Withergate 2.
		/// </summary>
		SunHaven,
		Nelvari,
		Withergate,
	}
}
