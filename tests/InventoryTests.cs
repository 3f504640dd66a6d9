/*
 * Drives a player built by the shared world fixture through simulated keys, mouse buttons and item
 * icon clicks, then reads the inventory, stats, animation layers and UI back. Each test stages
 * input on StandIn and advances frames before asserting. Two helpers assemble an inventory window
 * and a chest with the child objects and private fields the chest reads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class InventoryTests : WorldTest
	{
		// inventory, hotbar, equipment and the character's look
		[Fact]
		public void NumberKeysPickTheHotbarSlotAndAHatInItsSlotShowsAndDefends()
		{
			// Five of item 3001 go into slot index 2, the slot the third number key selects: keys
			// count from 1, slots from 0.
			Inv.AddItem(3001, 5, 2);
			StandIn.SetKey(KeyCode.Alpha3, true);
			StandIn.Step();
			StandIn.SetKey(KeyCode.Alpha3, false);
			Assert.Equal(2, Player.ItemIndex);
			Assert.Equal(3001, Player.Item);

			// The item goes straight into the hat slot. The two frames that follow let the change
			// reach the defense stat and the hat layer before they are read.
			Inv.AddItem(6201, 1, PlayerInventory.HAT_INDEX);
			StandIn.RunFrames(2);
			Assert.Equal(6201, Inv.Items[PlayerInventory.HAT_INDEX].item.ID());
			Assert.Equal(5f, Player.GetStat(StatType.Defense));
			var hat = (MeshGenerator)Field(Player.AnimationLayers, "_hat");
			Assert.True(hat.gameObject.activeSelf);
			Assert.Equal("Knight Hat N", hat.sprite.name);

			// L opens the quest log and a second L closes it; M opens the map
			MakeDay();
			var ui = UIHandler.Instance;
			// A map built under Hold is put into the UI handler's private field so the M key has
			// something to open.
			Set(ui, "map", MultiplayerTests.Wire(Make<Map>("Map", Hold)));
			Press(KeyCode.L);
			Assert.True(Inv.IsQuestLogOpen());
			Press(KeyCode.L);
			// The closing L is checked on the whole inventory window, which must end up inactive.
			Assert.False(((GameObject)Field(ui, "_inventoryUI")).activeSelf);
			Press(KeyCode.M);
			Assert.True(Inv.IsMapOpen());
			AssertNoExceptions();
		}

		// eat food and use consumables
		[Fact]
		public void EatingFoodRaisesItsStatLessEachMealAndUsesIt()
		{
			// The food use object is hand-built with the graphics transform and sprite renderer it
			// reads from private fields. The same object serves every item eaten below.
			var food = Make<Food>("Food", Hold);
			Set(food, "_itemGraphics", Make<Transform>("Graphics", food.transform));
			Set(food, "_itemSpriteRenderer", food.gameObject.AddComponent<SpriteRenderer>());
			ItemDatabase.GetItemData(1001).useItem = food;
			Inv.AddItem(1001, 2, 0);
			StandIn.Step();
			// The baseline p is read after one step. Each meal gets 60 frames to play out. The
			// first meal must give p + 2 and the second p + 3, so it adds only 1, and both units
			// are used up.
			float power = Player.GetStat(StatType.Power);
			Player.UseItem.UseDown1();
			StandIn.RunFrames(60);
			Assert.Equal(power + 2f, Player.GetStat(StatType.Power), 3);
			Player.UseItem.UseDown1();
			StandIn.RunFrames(60);
			Assert.Equal(power + 3f, Player.GetStat(StatType.Power), 3);
			Assert.Equal(0, Inv.GetAmount(1001));
			// An apple and a trout are eaten and used up as well.
			foreach (int id in new[] { 1000, 1500 })
			{
				ItemDatabase.GetItemData(id).useItem = food;
				Inv.AddItem(id, 1, 0);
				StandIn.Step();
				Player.UseItem.UseDown1();
				StandIn.RunFrames(60);
				Assert.Equal(0, Inv.GetAmount(id));
			}
			AssertNoExceptions();
		}

		/// <summary>
		/// Creates an Inventory with the given count of Slot children under its transform.
		/// </summary>
		Inventory MakeInventory(string name, Transform parent, int slots)
		{
			var inventory = Make<Inventory>(name, parent);
			for (int i = 0; i < slots; i++) Make<Slot>("Slot" + i, inventory.transform);
			return inventory;
		}

		/// <summary>
		/// The chest stays inactive until its window, graphics child and both 10-slot inventories
		/// are in its private fields. It then gets meta from a fresh DecorationPositionData.
		/// </summary>
		Chest MakeChest()
		{
			var go = new GameObject("Chest");
			go.SetActive(false);
			Make<MeshGenerator>("Graphics", go.transform);
			var window = Make<Transform>("ChestUI", go.transform);
			var chest = go.AddComponent<Chest>();
			Set(chest, "ui", window.gameObject);
			Set(chest, "playerInventory", MakeInventory("PlayerSide", window, 10));
			Set(chest, "sellingInventory", MakeInventory("ChestSide", window, 10));
			go.SetActive(true);
			chest.SetMeta(new DecorationPositionData());
			return chest;
		}

		// store items in chests
		[Fact]
		public void StoneMovedIntoAChestIsSavedInItsMetaAndBroadcast()
		{
			MakeUI();
			Make<Tooltip>("Tooltip");
			var icon = Make<ItemIcon>("ItemIcon", Hold);
			icon.gameObject.AddComponent<CanvasGroup>();
			Set(icon, "_extra", Make<Transform>("Extra", icon.transform));
			Prefabs.Instance.ItemIcon = MultiplayerTests.Wire(icon);
			var chest = MakeChest();
			var othersCopy = MakeChest();
			var window = chest.transform.Find("ChestUI");
			// Each meta broadcast overwrites sent, so it holds the latest bytes any chest sent
			// out.
			byte[] sent = null;
			System.Action<Vector3Int, int, byte[]> broadcast = (position, scene, meta) => sent = meta;
			GameManager.onDecorationMetaUpdated += broadcast;

			Inv.AddItem(3044, 5, 0);
			chest.Interact(0);
			Assert.True(window.gameObject.activeInHierarchy);
			// The in-use meta from the opened chest is fed to the second copy, so interacting with
			// that copy must raise the busy notification.
			othersCopy.ReceiveNewMeta(sent);
			othersCopy.Interact(0);
			Assert.Contains(NotificationStack.Instance.GetComponentsInChildren<Notification>(), n => ((TMPro.TextMeshProUGUI)Field(n, "notificationTextTMP")).text == "Someone is already using this.");
			// With shift and the left button held, a pointer-down on the player side's first icon
			// moves the stack of five into the chest.
			StandIn.SetKey(KeyCode.LeftShift, true);
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			((Inventory)Field(chest, "playerInventory")).Items[0].slot.GetComponentInChildren<ItemIcon>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
			StandIn.SetKey(KeyCode.LeftShift, false);
			StandIn.SetMouseButton(0, false);
			Assert.False(chest.Breakable);
			chest.EndInteract(0);
			// The handler is removed before the next step, so sent keeps the meta EndInteract
			// broadcast: inUse cleared and the stored stack.
			GameManager.onDecorationMetaUpdated -= broadcast;
			StandIn.Step();

			Assert.False(window.gameObject.activeInHierarchy);
			Assert.Equal(0, Inv.GetAmount(3044));
			Decoration.DeserializeMeta(sent, out ChestData data);
			Assert.False(data.inUse);
			var stored = data.items[0];
			Assert.Equal((3044, 5), (stored.Item.ID(), stored.Amount));

			// a held stack clicked onto a locked hotbar icon (bag closed) is not swapped in over it
			Inv.AddItem(3001, 2, 2);
			chest.Interact(0);
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			((Inventory)Field(chest, "sellingInventory")).Items[0].slot.GetComponentInChildren<ItemIcon>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
			Inv.Items[2].slot.GetComponentInChildren<ItemIcon>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
			StandIn.SetMouseButton(0, false);
			Assert.Equal(2, Inv.GetAmount(3001));
			AssertNoExceptions();
		}
	}
}
