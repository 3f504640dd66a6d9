using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	// boot and load the shared data before the menu.
	public class BootTests : GameTest
	{
		[Fact]
		public void BootFillsTheItemDatabaseAndTheClothingStyles()
		{
			Assert.True(ItemDatabase.constructed);
			// The starting inventory of a new character holds item 10100.
			Assert.True(ItemDatabase.ValidID(10100));
			Assert.Equal(10100, ItemDatabase.ids["housekit"]);
			Assert.True(LoadMainMenu.LoadedFromMainMenu);
			foreach (ClothingLayer layer in System.Enum.GetValues(typeof(ClothingLayer)))
				Assert.NotEmpty(CharacterClothingStyles.OrderedIDs[layer]);
		}
	}
}
