/*
 * Declares an enum with no members, so no value has a name.
 */
namespace Wish
{
	public enum ForageCollectType
	{
	}
}
