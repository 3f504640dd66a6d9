/*
 * Two animal event kinds: Pet is 0, Feed is 1.
 */
namespace Wish
{
	public enum AnimalEventType
	{
		Pet,
		Feed,
	}
}
