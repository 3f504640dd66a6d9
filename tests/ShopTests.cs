using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class ShopTests : TownTest
	{
		const int Seeds = 12000;

		/// <summary>The sale manager of the town, with one table of a single item for sale type 0.</summary>
		static SaleManager Market(params ShopLoot[] loot)
		{
			var table = ScriptableObject.CreateInstance<MerchantTable>();
			table.randomShopItems = new List<RandomShopTable> { new RandomShopTable { randomShopItemAmount = 1, shopItems = loot.ToList() } };
			var go = new GameObject("SaleManager");
			go.SetActive(false);
			var sales = go.AddComponent<SaleManager>();
			sales.saleTables = new Dictionary<SaleType, MerchantTable> { { default, table } };
			sales.merchantTables = new List<MerchantTable> { table };
			go.SetActive(true);
			return sales;
		}

		static ShopLoot Loot(int id, int price, int amount, float chance = 1) => new ShopLoot
		{
			item = ItemDatabase.GetItemData(id), price = price, chance = chance, amount = new Vector2Int(amount, amount),
			characterProgressIDs = new List<Progress>(), worldProgressIDs = new List<Progress>()
		};

		static T Stand<T>() where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			T stand = go.AddComponent<T>();
			if (stand is SaleStand) Set(stand, "canvas", new GameObject("Canvas"));
			go.SetActive(true);
			return stand;
		}

		// buy at stands (items, animals, pet unlocks)
		[Fact]
		public void BuyingFiveOfTwelveSeedsAtTwentyEachSpendsTheHundredCoins()
		{
			Market(Loot(Seeds, 20, 12));
			var stand = Stand<SaleStand>();
			stand.Initialize();
			Coins = 100;
			stand.Interact(0);
			Assert.StartsWith("Should I buy", WaitForLine());
			Choose("Buy 5");
			NoExceptions();
			Assert.Equal(0, Coins);
			Assert.Equal(5, Inv.GetAmount(Seeds));
			Assert.EndsWith("7 left.", WaitForLine());
		}
	
		[Fact]
		public void ACatBoughtOnceIsUnlockedAndNotSoldAgain()
		{
			var stand = Stand<PetStand>();
			Set(stand, "petToBuy", "cat");
			Set(stand, "price", 500);
			// too few coins: nothing is bought, and the stand opens again later
			Coins = 400;
			stand.Interact(0);
			Assert.Equal("Would you like to buy this cat for 500 coins?", WaitForLine());
			Choose("Yes.");
			StandIn.RunUntil(() => !Talk.DialogueOnGoing, 5f);
			Assert.False(Save.GetProgressBoolCharacter("petunlockcat"));
			Coins = 1000;
			stand.Interact(0);
			Assert.Equal("Would you like to buy this cat for 500 coins?", WaitForLine());
			Choose("Yes.");
			StandIn.RunUntil(() => !Talk.DialogueOnGoing, 5f);
			Assert.True(Save.GetProgressBoolCharacter("petunlockcat"));
			Assert.Equal(500, Coins);
			stand.Interact(0);
			Assert.Equal("You've already unlocked the cat!", WaitForLine());
			NoExceptions();
		}
	
		/// <summary>A shop panel over the table, as the shop scene holds it, started by the frame loop.</summary>
		Shop ShopPanel(MerchantTable table, bool bernard = false)
		{
			var go = new GameObject("Shop");
			go.SetActive(false);
			var shop = go.AddComponent<Shop>();
			Set(shop, "merchantTable", table);
			Set(shop, "bernardShop", bernard);
			Set(shop, "_buyableItemPrefab", Wired<BuyableItem>("BuyableItem", Prefabs));
			Set(shop, "_shopPanel", Make<RectTransform>("Panel", go.transform));
			go.SetActive(true);
			StandIn.Step();
			return shop;
		}

		static BuyableItem[] Rows(Shop shop) => shop.GetComponentsInChildren<BuyableItem>();

		// shop panels and the daily stock rolls
		[Fact]
		public void AHoeAt250LeavesFiftyOfThreeHundredCoinsAndIsNotSoldForLess()
		{
			var table = Market(Loot(Seeds, 20, 1)).merchantTables[0];
			table.startingItems.Add(new ShopItemInfo { item = ItemDatabase.GetItemData(3100), price = 250, characterProgressIDs = new List<Progress>(), worldProgressIDs = new List<Progress>() });
			Coins = 300;
			BuyableItem row = Rows(ShopPanel(table)).First(r => r.itemNameTMP.text == "Hoe");
			row.buyButton.onClick.Invoke();
			Assert.Equal(50, Coins);
			row.buyButton.onClick.Invoke();
			StandIn.Step();
			NoExceptions();
			Assert.Equal(50, Coins);
			Assert.Equal(1, Inv.GetAmount(3100));
		}

		[Fact]
		public void BernardSellsAnnesKeepsakeOnceSheIsAt45()
		{
			var table = Market(Loot(Seeds, 20, 1)).merchantTables[0];
			Save.CurrentSave.characterData.Relationships["Anne"] = 45f;
			Coins = 5000;
			BuyableItem[] rows = Rows(ShopPanel(table, true));
			NoExceptions();
			BuyableItem row = rows.Single(r => r.itemNameTMP.text == "Anne Keepsake");
			row.buyButton.onClick.Invoke();
			Assert.Equal(1000, Coins);
			Assert.Equal(1, Inv.GetAmount(6205));
		}

		[Fact]
		public void ARotatingListWithNothingInStockDoesNotHideTheListsAfterIt()
		{
			var sales = Market(Loot(Seeds, 20, 1));
			var table = sales.merchantTables[0];
			table.randomShopItems.Insert(0, new RandomShopTable { randomShopItemAmount = 0, shopItems = new List<ShopLoot>() });
			sales.ResetShops();
			Assert.Equal(new[] { "Wheat Seeds" }, Rows(ShopPanel(table)).Select(r => r.itemNameTMP.text));
			NoExceptions();
		}

		[Fact]
		public void AStandWhoseOnlySeedsAreLockedStaysEmptyWithoutErrors()
		{
			var locked = Loot(Seeds, 20, 12);
			var token = ScriptableObject.CreateInstance<Progress>();
			token.progressID = "SeedsUnlocked";
			locked.characterProgressIDs.Add(token);
			Market(locked);
			var stand = Stand<SaleStand>();
			stand.Initialize();
			NoExceptions();
			Assert.Equal("Buy", stand.InteractionPoint.interactionText[0]);
		}
	}
}
