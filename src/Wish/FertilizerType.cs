/*
 * None is 0, then Water1, Water2, Fire1, Fire2, Earth1 and Earth2 are 1 to 6.
 */
namespace Wish
{
	public enum FertilizerType
	{
		None,
		Water1,
		Water2,
		Fire1,
		Fire2,
		Earth1,
		Earth2,
	}
}
