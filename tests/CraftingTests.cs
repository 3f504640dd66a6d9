/*
 * Provides a town-style scene base and uses it to test crafting at a workbench. TownTest's
 * constructor loads the farm over the persistent scene, creates the save with a new character and
 * the managers, builds a pickup prefab and the prefab list, then builds and initializes the local
 * player, whose inventory object also carries the UI handler and dialogue box. Wire and Wired fill
 * empty serialized fields with fresh child objects so components wake with references present. The
 * dialogue helpers read the bust text and its option children and move the highlight with arrow
 * keys. CraftingTests places a one-recipe workbench and drives its panel through crafting,
 * cancelling and collecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	/// <summary>
	/// A farm scene over the persistent one, a new character's save, the managers, and the local
	/// player with its inventory, UI handler and dialogue box, as the game scenes hold them.
	/// </summary>
	public abstract class TownTest : GameTest
	{
		protected Player Player;
		protected PlayerInventory Inv;
		protected Transform Prefabs;
		protected GameSave Save;

		protected TownTest()
		{
			WorldTest.LoadFarm("Persistent", "Farm");
			Save = Make<GameSave>("GameSave");
			// The new character becomes the save's current character, which the player and the
			// facts read.
			Save.AddNewCharacter(WorldTest.NewCharacter());
			Make<GameManager>("GameManager");
			Wired<DayCycle>("DayCycle");
			Make<CharacterClothingStyles>("ClothingStyles");
			Make<ClothingLoader>("ClothingLoader");
			Make<QFSW.QC.QuantumConsole>("Console");
			var notice = Wired<Notification>("Notification", Prefabs);
			notice.gameObject.AddComponent<CanvasGroup>();
			Set(Make<NotificationStack>("Notifications"), "notificationPrefab", notice);
			Make<AudioManager>("AudioManager");
			// The holder is inactive, so objects made under it stay asleep and serve only as
			// templates for copies.
			Prefabs = Make<Transform>("Prefabs (inactive holder)");
			Prefabs.gameObject.SetActive(false);
			// The pickup template has a solid hitbox child, a Rigidbody2D and a trigger collider;
			// its "meshGenerator" field gets a SpriteRenderer.
			var pickup = Make<Transform>("Pickup", Prefabs).gameObject;
			Make<BoxCollider2D>("Hitbox", pickup.transform);
			pickup.AddComponent<Rigidbody2D>();
			var trigger = pickup.AddComponent<BoxCollider2D>();
			trigger.isTrigger = true;
			Set(pickup.AddComponent<Pickup>(), "meshGenerator", Make<SpriteRenderer>("Sprite", pickup.transform));
			// global:: is needed because the Prefabs field hides the Prefabs type's name inside
			// this class.
			var list = Make<global::Wish.Prefabs>("PrefabList");
			list.Pickup = pickup;
			list.manaGainParticles = Make<ParticleSystem>("ManaGain", Prefabs);
			Make<ParticleManager>("ParticleManager");
			// Every AudioClip field on the prefab list gets a new clip.
			foreach (FieldInfo f in list.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
				f.SetValue(list, new AudioClip());
			Player = BuildPlayer();
			// 32 empty style names, one per entry the clothing styles are given.
			CharacterClothingStyles.Instance.SetCharacterStyles(Player.AnimationLayers, Enumerable.Repeat("", 32).ToList());
			Player.InitializeAsOwner(true);
			Inv = Player.PlayerInventory;
			// One Step lets the player and its components wake before a fact runs.
			StandIn.Step();
		}

		protected static T Make<T>(string name, Transform parent = null) where T : Component => WorldTest.Make<T>(name, parent);

		/// <summary>A component whose UI references are filled before it wakes.</summary>
		protected static T Wired<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name);
			// The object is inactive while the component is added and wired, so Awake runs only at
			// activation with the fields filled.
			go.SetActive(false);
			if (parent) go.transform.SetParent(parent, false);
			T c = Wire(go.AddComponent<T>());
			go.SetActive(true);
			return c;
		}

		/// <summary>Sets a serialized field as the inspector would.</summary>
		protected static void Set(object target, string field, object value) => WorldTest.Set(target, field, value);

		/// <summary>Every null UI reference field of the component gets a fresh child object.</summary>
		protected static T Wire<T>(T c) where T : Component
		{
			// Walks from the concrete type up to, but not into, MonoBehaviour, taking only the
			// fields each level declares.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Skips a field that holds a live value (non-null and, for Unity objects, not
					// destroyed) or one that is non-public without SerializeField; public and
					// [SerializeField] fields that are null or destroyed get filled.
					if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && o == null) || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// AudioClips get a new clip; GameObject fields get a RectTransform child named
					// after the field.
					if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip());
					else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Make<RectTransform>(f.Name, c.transform).gameObject);
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !typeof(Entity).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Player))
					{
						var holder = Make<RectTransform>(f.Name, c.transform).gameObject;
						var child = (Component)typeof(GameObject).GetMethods().First(m => m.Name == "AddComponent" && m.IsGenericMethod)
							.MakeGenericMethod(f.FieldType).Invoke(holder, null);
						// ItemImage children are wired in turn, so a slot's own UI fields get
						// filled too.
						if (child is ItemImage image) Wire(image);
						f.SetValue(c, child);
					}
				}
			return c;
		}

		/// <summary>
		/// The failure message lists every collected exception, one per line.
		/// </summary>
		protected void NoExceptions() => Assert.False(Exceptions.Any(), string.Join("\n", Exceptions));

		protected int Coins { get => Save.CurrentWorld.coins; set => Save.CurrentWorld.coins = value; }

		/// <summary>The dialogue line on screen and its options, as the player reads them.</summary>
		protected string Line => System.Text.RegularExpressions.Regex.Replace(Talk.transform.Find("_bustTMP").GetComponent<TextMeshProUGUI>().text, "<alpha=#00 id = \"a\">(\\.\\.\\.)?$", "");
		protected DialogueController Talk => DialogueController.Instance;

		/// <summary>Moves the highlight to the option whose text starts with the words and presses Space.</summary>
		protected void Choose(string words)
		{
			// Waits up to 10 s for scrolling to end and options to appear; a timeout surfaces
			// through the assertion below.
			StandIn.RunUntil(() => !Talk.Scrolling && Options().Any(), 10f);
			List<string> texts = Options().Select(o => o.GetComponent<TextMeshProUGUI>().text).ToList();
			// Leading spaces and '>' are trimmed so the highlight marker does not affect matching.
			int target = texts.FindIndex(t => t.TrimStart(' ', '>').StartsWith(words));
			Assert.True(target >= 0, words + " is not among " + string.Join(" | ", texts));
			// Starts at the highlighted option (text beginning " >"), or 0 if none, and steps one
			// at a time toward the target: highlight 0, target 2 gives Down, Down, then Space.
			for (int i = Math.Max(0, texts.FindIndex(t => t.StartsWith(" >"))); i != target; i += Math.Sign(target - i))
				Press(target > i ? KeyCode.DownArrow : KeyCode.UpArrow);
			Press(KeyCode.Space);
			StandIn.RunFrames(60);
		}

		protected static void Press(KeyCode key) => WorldTest.Press(key);

		/// <summary>
		/// Options are the active children of "_bustTMP"; inactive ones are hidden and skipped.
		/// </summary>
		protected IEnumerable<GameObject> Options() => Talk.transform.Find("_bustTMP").Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf);

		protected string WaitForLine()
		{
			// Returns Line even if the 10 s wait ran out.
			StandIn.RunUntil(() => Talk.DialogueOnGoing && !Talk.Scrolling && Line != "", 10f);
			return Line;
		}

		/// <summary>The world's player whose inventory object also holds the UI handler: settings, windows, action bar and dialogue box.</summary>
		Player BuildPlayer() => WorldTest.BuildPlayer(go =>
		{
			var ui = go.GetComponentInChildren<PlayerInventory>(true).gameObject;
			var handler = ui.AddComponent<UIHandler>();
			var settings = Make<PlayerSettings>("Settings", ui.transform);
			Set(settings, "keybindsPrefab", Wire(Make<Keybind>("Keybind", Prefabs)));
			Set(handler, "_settings", Wire(settings));
			// Each window is an inactive object assigned to the handler field of the same name.
			foreach (string name in new[] { "_cookingUI", "_inventoryUI", "_craftingTableUI", "_externalUI", "_wishBottle", "_overnightUI" })
			{
				var window = Make<Transform>(name, ui.transform).gameObject;
				window.SetActive(false);
				Set(handler, name, window);
			}
			Set(handler, "_actionBar", Make<RectTransform>("_actionBar", ui.transform));
			// Wiring the dialogue controller creates the "_bustTMP" child that Line and Options
			// look up.
			var talk = Wire(Make<DialogueController>("Dialogue", ui.transform));
			var option = Make<TextMeshProUGUI>("Option", Prefabs);
			var trigger = option.gameObject.AddComponent<EventTrigger>();
			// The option prefab's EventTrigger is given three empty entries.
			for (int i = 0; i < 3; i++) trigger.triggers.Add(new EventTrigger.Entry());
			Set(talk, "_optionPrefab", option.gameObject);
			Set(talk, "_dialogueScrollSpeed", 60f);
		}, Prefabs);
	}

	public class CraftingTests : TownTest
	{
		/// <summary>
		/// Wood and Plank are the recipe's input and output; Workbench is the item that places the
		/// table.
		/// </summary>
		const int Wood = 3001, Plank = 3002, Workbench = 10200;

		/// <summary>A workbench placed from its item, as the placing code does, with a 2 wood → 1 plank recipe.</summary>
		CraftingTable PlaceWorkbench()
		{
			var go = new GameObject("Workbench");
			// Built under the inactive Prefabs holder, the table is only the template the
			// placement copies.
			go.transform.SetParent(Prefabs, false);
			var table = go.AddComponent<CraftingTable>();
			table.size = new Vector2Int(6, 6);
			var ui = Wired<CraftingUI>("CraftingUI", go.transform);
			ui.craftingQueueImages = Enumerable.Range(0, 3).Select(i => Wired<ItemImage>("Queue" + i, ui.transform)).ToList();
			var recipe = ScriptableObject.CreateInstance<Recipe>();
			// The only recipe turns 2 wood into 1 plank and has empty progress token lists.
			recipe.input = new List<ItemInfo> { new ItemInfo { item = ItemDatabase.GetItemData(Wood), amount = 2 } };
			recipe.output = new ItemInfo { item = ItemDatabase.GetItemData(Plank), amount = 1 };
			recipe.characterProgressTokens = new List<Progress>();
			recipe.worldProgressTokens = new List<Progress>();
			Set(table, "ui", ui.gameObject);
			Set(table, "craftingUI", ui);
			Set(table, "_craftingRecipes", new List<Recipe> { recipe });
			Set(table, "_craftingPanelPrefab", Wired<CraftingPanel>("Panel", Prefabs));
			var bubble = Wired<CraftingNotificationBubble>("Bubble", Prefabs);
			bubble.gameObject.AddComponent<RectTransform>();
			Set(table, "_notificationBubblePrefab", bubble);
			var placeable = Make<Placeable>("WorkbenchItem", Prefabs);
			placeable._decoration = table;
			ItemDatabase.GetItemData(Workbench).useItem = placeable;
			// Placing the item at cell (12, 12, 0) returns the placed copy, cast to CraftingTable.
			return (CraftingTable)GameManager.Instance.SetDecorationSubTile(new Vector3Int(12, 12, 0), Workbench);
		}

		/// <summary>
		/// The crafting screen is looked up under the handler's external UI window.
		/// </summary>
		static CraftingUI Screen => UIHandler.Instance.ExternalUI.GetComponentInChildren<CraftingUI>();
		static CraftingPanel Panel => Screen.craftingPane.GetComponentInChildren<CraftingPanel>();

		// craft and cook
		[Fact]
		public void ThreeBatchesOfPlanksTakeSixWoodAndComeOutAtTheBench()
		{
			// 6 wood is exactly three batches of 2.
			Inv.AddItem(Wood, 6);
			CraftingTable table = PlaceWorkbench();
			table.Interact(0);
			StandIn.Step();
			CraftingPanel panel = Panel;
			Assert.Equal("15 min", panel.craftTimeTMP.text);
			// Each More raises the amount by one: 1 → 2 → 3.
			panel.More();
			panel.More();
			Assert.Equal(3, panel.Amount);
			panel.Craft();
			// Crafting takes all 6 wood up front.
			Assert.Equal(0, Inv.GetAmount(Wood));
			StandIn.RunFrames(60 * 46);
			// The player is moved far from the bench at (12, 12) before collecting, and the planks
			// are then counted as Pickup objects.
			Player.transform.position = new Vector3(40, 40);
			table.Interact(0);
			StandIn.RunFrames(120);
			NoExceptions();
			Assert.Equal(new[] { Plank, Plank, Plank }, UnityEngine.Object.FindObjectsOfType<Pickup>().Select(p => p.Item.ID()));
		}
	
		[Fact]
		public void CancellingRefundsTheWoodOfThePlanksNotYetMade()
		{
			Inv.AddItem(Wood, 6);
			PlaceWorkbench().Interact(0);
			StandIn.Step();
			Panel.More();
			Panel.More();
			Panel.Craft();
			// 1200 frames is well short of the 2760 the first fact waits for all three batches.
			StandIn.RunFrames(60 * 20);
			Screen.cancelButton.onClick.Invoke();
			StandIn.Step();
			NoExceptions();
			// 4 wood back is two of the three batches at 2 wood each.
			Assert.Equal(4, Inv.GetAmount(Wood));
		}

		[Fact]
		public void CraftingAgainWhileCollectingStillHandsOutEveryPlank()
		{
			// 8 wood covers three batches (6) with 2 left for the second craft.
			Inv.AddItem(Wood, 8);
			CraftingTable table = PlaceWorkbench();
			table.Interact(0);
			StandIn.Step();
			Panel.More();
			Panel.More();
			Panel.Craft();
			StandIn.RunFrames(60 * 46);
			Player.transform.position = new Vector3(40, 40);
			table.Interact(0);   // collects
			table.Interact(0);   // opens the UI while collecting
			StandIn.Step();
			Panel.Craft();
			StandIn.RunFrames(120);
			NoExceptions();
			// All three planks of the first craft are handed out even though a new craft started
			// during collection.
			Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Pickup>().Count(p => p.Item.ID() == Plank));
		}
	}
}
