/*
 * Declares no members, so its only value is the default zero.
 */
namespace Wish
{
	public enum LiquidType
	{
	}
}
