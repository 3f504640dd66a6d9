namespace Wish
{
	public enum InventoryTab
	{
		Inventory = 0,
		SkillTree = 1,
		QuestList = 2,
		Map = 3,
		Pause = 6,
	}
}
