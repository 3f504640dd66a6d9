/*
 * An enum with a single member, Heart, whose value is 0.
 */
namespace Wish
{
	public enum Emotes
	{
		Heart,
	}
}
