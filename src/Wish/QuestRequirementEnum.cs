/*
 * Declares an enum with no members; its default value is 0.
 */
namespace Wish
{
	public enum QuestRequirementEnum
	{
	}
}
