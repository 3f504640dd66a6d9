/*
 * Declares a one-member enum; Main is the default value 0.
 */
namespace Wish
{
	public enum QuestType
	{
		Main,
	}
}
