/*
 * Named tab values with explicit numbers; 2 and 5 are unassigned.
 */
namespace Wish
{
	public enum InventoryTab
	{
		Inventory = 0,
		SkillTree = 1,
		QuestList = 3,
		Map = 4,
		Pause = 6,
	}
}
