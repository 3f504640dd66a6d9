/*
 * Two categories: Quest is the default zero, Craftable is one.
 */
namespace Wish
{
	public enum ItemCategory
	{
		Quest,
		Craftable,
	}
}
