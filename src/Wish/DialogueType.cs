/*
 * Two dialogue types: Portrait is 0, Bust is 1.
 */
namespace Wish
{
	public enum DialogueType
	{
		Portrait,
		Bust,
	}
}
