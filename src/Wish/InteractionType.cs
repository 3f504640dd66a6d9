/*
 * Enumerates three values, Both, MouseOnly and None, numbered zero to two.
 */
namespace Wish
{
	public enum InteractionType
	{
		Both,
		MouseOnly,
		None,
	}
}
