namespace Wish
{
	/// <summary>
	/// Four explicitly numbered values; the default, zero, matches none of them.
	/// </summary>
	public enum PlayerSpecies
	{
		Naga = 5,
		Lomi = 7,
		Feran = 8,
		Croaken = 9,
	}
}
