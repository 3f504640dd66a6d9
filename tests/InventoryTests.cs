using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class InventoryTests : WorldTest
	{
		// E1: inventory, hotbar, equipment and the character's look
		[Fact]
		public void NumberKeysPickTheHotbarSlotAndAHatInItsSlotShowsAndDefends()
		{
			Inv.AddItem(3001, 5, 2);
			StandIn.SetKey(KeyCode.Alpha3, true);
			StandIn.Step();
			StandIn.SetKey(KeyCode.Alpha3, false);
			Assert.Equal(2, Player.ItemIndex);
			Assert.Equal(3001, Player.Item);

			Inv.AddItem(6201, 1, PlayerInventory.HAT_INDEX);
			StandIn.RunFrames(2);
			Assert.Equal(6201, Inv.Items[PlayerInventory.HAT_INDEX].item.ID());
			Assert.Equal(5f, Player.GetStat(StatType.Defense));
			var hat = (MeshGenerator)Field(Player.AnimationLayers, "_hat");
			Assert.True(hat.gameObject.activeSelf);
			Assert.Equal("Knight Hat N", hat.sprite.name);
			AssertNoExceptions();
		}

		// E2: eat food and use consumables
		[Fact]
		public void EatingFoodRaisesItsStatLessEachMealAndUsesIt()
		{
			var food = Make<Food>("Food", Hold);
			Set(food, "_itemGraphics", Make<Transform>("Graphics", food.transform));
			Set(food, "_itemSpriteRenderer", food.gameObject.AddComponent<SpriteRenderer>());
			ItemDatabase.GetItemData(1001).useItem = food;
			Inv.AddItem(1001, 2, 0);
			StandIn.Step();
			float power = Player.GetStat(StatType.Power);
			Player.UseItem.UseDown1();
			StandIn.RunFrames(60);
			Assert.Equal(power + 2f, Player.GetStat(StatType.Power), 3);
			Player.UseItem.UseDown1();
			StandIn.RunFrames(60);
			Assert.Equal(power + 3f, Player.GetStat(StatType.Power), 3);
			Assert.Equal(0, Inv.GetAmount(1001));
			AssertNoExceptions();
		}
	}
}
