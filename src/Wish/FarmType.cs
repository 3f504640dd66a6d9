/*
 * Two farm types: Normal is 0, Withergate is 1.
 */
namespace Wish
{
	public enum FarmType
	{
		Normal,
		Withergate,
	}
}
