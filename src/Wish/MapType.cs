/*
 * Four map kinds, numbered 0 to 3 in declaration order.
 */
namespace Wish
{
	public enum MapType
	{
		Farm,
		Mine,
		House,
		Forest,
	}
}
