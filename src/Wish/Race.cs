/*
 * Seven races, numbered by order from Human as 0 to Elemental as 6.
 */
namespace Wish
{
	public enum Race
	{
		Human,
		Elf,
		Angel,
		Demon,
		Amari,
		Naga,
		Elemental,
	}
}
