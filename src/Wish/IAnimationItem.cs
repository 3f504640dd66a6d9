/*
 * Declares an empty marker interface with no members to implement.
 */
namespace Wish
{
	public interface IAnimationItem
	{
	}
}
