using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class InventoryTests : WorldTest
	{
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
