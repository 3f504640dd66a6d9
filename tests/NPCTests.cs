/*
 * Drives the game's talking features through a scene assembled by hand instead of loaded. TalkTest
 * builds the save for "Ann", the managers, the UI handler, audio and the owner player with its
 * dialogue box, wiring private fields through Set. Tests then push dialogue nodes or make NPCs
 * interact, advance frames and press keys through StandIn, and read the box text, the save's
 * progress values or the Chosen list that Node's response actions fill. Most objects are created
 * inactive, filled in, then activated, so Unity's Awake and OnEnable run with their fields already
 * set. NPC prefabs sit under the inactive Prefabs parent, so only the copies NPCManager spawns
 * run.
 */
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
	/// The objects a world scene holds for talking: a save for "Ann", the audio manager, the UI
	/// handler's action bar, and the owner player with its dialogue box as the prefab builds it.
	/// </summary>
	public abstract class TalkTest : GameTest
	{
		/// <summary>
		/// The save's one character is "Ann"; the tests expect the "XX" in dialogue text to show as
		/// that name.
		/// </summary>
		protected GameSave Save;
		protected Player Player;
		protected DialogueController Dialogue;
		protected TextMeshProUGUI DialogueText;

		/// <summary>
		/// Walks from the object's own type up through each base type, because a private field
		/// declared on a base class is not found through the derived type. On each level a field is
		/// tried before a property, so TextAsset's "text" is reached as a property. A name that
		/// matches nothing throws MissingFieldException, so a misspelled or renamed member fails
		/// the test instead of being skipped.
		/// </summary>
		protected static void Set(object target, string field, object value)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) { f.SetValue(target, value); return; }
				var p = t.GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (p != null) { p.SetValue(target, value); return; }
			}
			throw new System.MissingFieldException(target.GetType().Name, field);
		}

		/// <summary>
		/// The RectTransform is added before parenting, so the object is laid out as a UI element
		/// under its parent.
		/// </summary>
		protected static GameObject Ui(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			go.AddComponent<RectTransform>();
			if (parent) go.transform.SetParent(parent);
			return go;
		}

		protected TalkTest()
		{
			Save = new GameObject("GameSave").AddComponent<GameSave>();
			Save.AddNewCharacter(new CharacterData { characterName = "Ann" });
			Save.LoadedGame = true;
			new GameObject("GameManager").AddComponent<GameManager>();
			new GameObject("Prefabs").AddComponent<Prefabs>();
			var play = ScriptableObject.CreateInstance<PlaySettings>();
			play.DayCycleSpeed = Speed.x1;
			Set(new GameObject("PlaySettings").AddComponent<PlaySettingsManager>(), "_playSettings", play);
			// The clock stays inactive until _timeTMP is set, so its wake-up code finds a text
			// component. The audio, player and dialogue box objects below follow the same pattern.
			var clock = new GameObject("DayCycle");
			clock.SetActive(false);
			Set(clock.AddComponent<DayCycle>(), "_timeTMP", clock.AddComponent<TextMeshProUGUI>());
			clock.SetActive(true);

			var audio = new GameObject("Audio");
			audio.SetActive(false);
			audio.AddComponent<AudioSource>();
			audio.AddComponent<AudioManager>().MainMusic = audio.AddComponent<MainMusic>();
			audio.SetActive(true);

			var playerObject = new GameObject("Player");
			playerObject.SetActive(false);
			Player = playerObject.AddComponent<Player>();
			var ui = Ui("UI");
			UIHandler.Instance = ui.AddComponent<UIHandler>();
			Set(UIHandler.Instance, "_actionBar", Ui("ActionBar", ui.transform).GetComponent<RectTransform>());
			// Each window is created inactive, so the UI handler starts with every window closed.
			foreach (var window in new[] { "_cookingUI", "_inventoryUI", "_craftingTableUI", "_overnightUI" })
			{
				var w = Ui(window, ui.transform);
				w.SetActive(false);
				Set(UIHandler.Instance, window, w);
			}
			new GameObject("Console").AddComponent<QFSW.QC.QuantumConsole>();

			var box = Ui("Dialogue", playerObject.transform);
			box.SetActive(false);
			Dialogue = box.AddComponent<DialogueController>();
			var panel = Ui("Panel", box.transform);
			Set(Dialogue, "_dialoguePanel", panel);
			Set(Dialogue, "_dialogueScrollSpeed", 40f);
			Set(Dialogue, "dialogueOptionSound", new AudioClip { length = 0.2f });
			Set(Dialogue, "textScrollSound", new AudioClip { length = 0.2f });
			Set(Dialogue, "_dialogueBox", Ui("Box", panel.transform).AddComponent<Image>());
			Set(Dialogue, "_bust", Ui("Bust", panel.transform).AddComponent<Image>());
			Set(Dialogue, "_bustEmoteImage", Ui("Emote", panel.transform).AddComponent<Image>());
			Set(Dialogue, "_bustTMP", DialogueText = Ui("Text", panel.transform).AddComponent<TextMeshProUGUI>());
			Set(Dialogue, "_nameTMP", Ui("Name", panel.transform).AddComponent<TextMeshProUGUI>());
			Set(Dialogue, "_namePlate", Ui("NamePlate", panel.transform));
			Set(Dialogue, "_npcEmotes", new Dictionary<string, List<Sprite>>());
			// The option prefab has no parent. Its EventTrigger holds one entry for each of click,
			// enter and exit, which every option cloned from it carries.
			var option = Ui("Option");
			option.AddComponent<TextMeshProUGUI>();
			var trigger = option.AddComponent<EventTrigger>();
			foreach (var id in new[] { EventTriggerType.PointerClick, EventTriggerType.PointerEnter, EventTriggerType.PointerExit })
				trigger.triggers.Add(new EventTrigger.Entry { eventID = id });
			Set(Dialogue, "_optionPrefab", option);
			// Subclasses add their parts here, while the player is still inactive and before any
			// of its components wake. The box is then activated before the player, and
			// InitializeAsOwner runs only after both are active.
			AddToPlayer(playerObject);
			box.SetActive(true);
			playerObject.SetActive(true);
			Player.InitializeAsOwner(true);
		}

		/// <summary>More parts of the player prefab, added while it is still inactive.</summary>
		protected virtual void AddToPlayer(GameObject player) { }

		/// <summary>Presses a key for one frame, then lets the box settle.</summary>
		protected static void Press(KeyCode key, int framesAfter = 90)
		{
			// The key is held for exactly one Step, so a key-down check sees one press. The
			// following frames, 90 by default, let the text scroll and the box react.
			StandIn.SetKey(key, true);
			StandIn.Step();
			StandIn.SetKey(key, false);
			StandIn.RunFrames(framesAfter);
		}

		/// <summary>
		/// Response keys are 0 to n-1 in option order, so pressing Down once and then Return picks
		/// key 1, the second option. Each iteration copies its text into a local that the two
		/// lambdas capture, so every option reports its own text to Chosen. With no options,
		/// responses is left as the node created it.
		/// </summary>
		protected DialogueNode Node(string text, params string[] options)
		{
			var node = new DialogueNode { dialogueText = new List<string> { text } };
			if (options.Length > 0)
			{
				node.responses = new Dictionary<int, Response>();
				for (int i = 0; i < options.Length; i++)
				{
					string option = options[i];
					node.responses.Add(i, new Response { responseText = () => option, action = () => Chosen.Add(option) });
				}
			}
			return node;
		}

		/// <summary>The NPC manager of the world scene, spawning its NPCs from prefabs kept under an inactive parent.</summary>
		protected static NPCManager Manager(params NPCAI[] prefabs)
		{
			// Inactive while _npcPrefabs is set, so the manager's wake-up code sees the prefab
			// list it spawns from.
			var go = new GameObject("NPCManager");
			go.SetActive(false);
			var manager = go.AddComponent<NPCManager>();
			Set(manager, "_npcPrefabs", new List<NPCAI>(prefabs));
			go.SetActive(true);
			return manager;
		}

		/// <summary>
		/// Created on first use and cached per test. The check goes through Unity's object truth
		/// test, so a destroyed parent is made again.
		/// </summary>
		Transform prefabs;
		protected Transform Prefabs
		{
			get
			{
				if (!prefabs)
				{
					prefabs = new GameObject("Prefabs").transform;
					prefabs.gameObject.SetActive(false);
				}
				return prefabs;
			}
		}

		/// <summary>
		/// A blank ScriptableObject of type T; only its name is set, and callers fill in the rest.
		/// </summary>
		protected static T Asset<T>(string name) where T : ScriptableObject
		{
			var asset = ScriptableObject.CreateInstance<T>();
			asset.name = name;
			return asset;
		}

		/// <summary>
		/// Filled only by the actions of responses built by Node, in the order they are picked.
		/// </summary>
		protected readonly List<string> Chosen = new List<string>();

		protected static TextAsset Text(string name, string text)
		{
			var asset = new TextAsset { name = name };
			Set(asset, "text", text);
			return asset;
		}

		/// <summary>A townsperson as its prefab holds it: graphics child, body, name and dialogue cycles.</summary>
		protected NPCAI Npc(string name, params TextAsset[] cycles) => Npc(name, null, cycles);

		/// <summary>With a parent, as a prefab: kept under that inactive object, it never wakes.</summary>
		protected static NPCAI Npc(string name, Transform parent, params TextAsset[] cycles)
		{
			// Fields are set while the object is inactive. Activating it wakes it at once when it
			// has no parent, or leaves it asleep under an inactive parent. Each TextAsset becomes
			// one DialogueCycle, in the order given.
			var go = new GameObject(name);
			go.SetActive(false);
			if (parent) go.transform.SetParent(parent);
			new GameObject("Graphics").transform.SetParent(go.transform);
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>();
			var npc = go.AddComponent<NPCAI>();
			Set(npc, "_npcName", name);
			Set(npc, "_dialogueCycles", cycles.Select(text => new DialogueCycle { text = text }).ToList());
			go.SetActive(true);
			return npc;
		}
	}

	public class NPCTests : TalkTest
	{
		// talk (the dialogue box and NPC dialogue trees)
		[Fact]
		public void DialogueShowsNameAndPicksOptionWithArrowAndEnter()
		{
			// The second node is pushed while the first is on screen; the assertions below expect
			// the first node's options to be the ones acted on.
			Dialogue.PushDialogue(Node("Hi XX", "A", "B"));
			Dialogue.PushDialogue(Node("ignored"));
			StandIn.RunFrames(90);
			// Shown in full: the hidden tail behind the zero-alpha tag is empty.
			Assert.StartsWith("Hi Ann<alpha=#00", DialogueText.text);

			// Down moves the selection from option 0 ("A") to option 1, so Return records "B".
			Press(KeyCode.DownArrow);
			Press(KeyCode.Return);
			StandIn.RunFrames(60);

			Assert.Equal(new[] { "B" }, Chosen);
			Assert.False(Dialogue.DialogueOnGoing);
			AssertNoExceptions();
		}

		// the NPC roster, daily routes and visitors at set hours
		[Fact]
		public void EvenDayPathStartsAtItsHalfHourAndEndsFacingItsWay()
		{
			// Year 1, month 2, day 2, 9:00 UTC. On day 2 the DayA token is set, so Lynn takes
			// route, and day 3 later switches her to routeB.
			Save.CurrentSave.worldData.time = new System.DateTime(1, 2, 2, 9, 0, 0, System.DateTimeKind.Utc);
			var dayA = Asset<Progress>("DayA");
			dayA.progressID = "DayA";
			var route = Asset<NPCPath>("LynnDayA");
			route.worldProgressTokens = new List<Progress> { dayA };
			route.paths = new List<NPCPathDescription> {
				new NPCPathDescription { hour = 6f, endFacingDirection = Direction.East, path = new List<PathDescription> { new PathDescription { location = new Vector2(1, 0) } } },
				new NPCPathDescription { hour = 9.5f, endFacingDirection = Direction.West, path = new List<PathDescription> { new PathDescription { location = new Vector2(1, 0) }, new PathDescription { location = new Vector2(3, 0) } } } };
			var dayB = Asset<Progress>("DayB");
			dayB.progressID = "DayB";
			var routeB = Asset<NPCPath>("LynnDayB");
			routeB.worldProgressTokens = new List<Progress> { dayB };
			routeB.paths = new List<NPCPathDescription>();
			var prefab = Npc("Lynn", Prefabs, Text("LynnCycle1", "Dialogue::Good morning!\nEnd"));
			Set(prefab, "_npcPaths", new List<NPCPath> { route, routeB });
			Set(prefab, "_oneLiners", new List<TextAsset> { Text("LynnOneLiner", "Dialogue::Busy day.\nEnd") });
			// Today's cycle is used: one-liners until the next day.
			Save.SetProgressIntCharacter("UsedDialogueCycleLynn", 2);
			// Lynn is spawned by the manager from her prefab; lynn is that spawned copy, not the
			// prefab.
			var manager = Manager(prefab);
			var lynn = manager.GetRealNPC("Lynn");

			Assert.True(Save.GetProgressBoolWorld("DayA"));
			Assert.False(Save.GetProgressBoolWorld("DayB"));
			Assert.Same(route, lynn.NPCPath);
			// At 9:00 the morning route is walked; the 9.5 one starts with the 9:30 tick.
			Assert.True(StandIn.RunUntil(() => lynn.FacingDirection == Direction.East, 20f));
			// Calls the hour event directly instead of waiting for the clock to reach 9:30. The
			// 9.5 entry then starts, walking to (3, 0) and ending facing West.
			DayCycle.OnHourChange?.Invoke(9, 30);
			Assert.Equal(AIState.Pathing, lynn.AIState);
			Assert.True(StandIn.RunUntil(() => lynn.FacingDirection == Direction.West, 20f));
			Assert.True(Vector2.Distance(lynn.transform.position, new Vector2(3, 0)) < 0.5f);
			Assert.Equal("Busy day.", lynn.dialogueTree["00"].dialogueText[0]);

			// The night moves the clock to day 3: DayB, its route and the new day's cycle.
			new GameObject("GlobalLight").AddComponent<Light>();
			new GameObject("SceneSettings").AddComponent<SceneSettingsManager>();
			DayCycle.Instance.Initialize();
			// Day 2 becomes day 3. The assertions show the token swap from DayA to DayB, the route
			// change and the reset of the used cycle that brings back "Good morning!".
			DayCycle.Instance.GoToNextDay();
			Assert.Equal(3, DayCycle.Day);
			Assert.True(Save.GetProgressBoolWorld("DayB"));
			Assert.False(Save.GetProgressBoolWorld("DayA"));
			Assert.Same(routeB, lynn.NPCPath);
			Assert.Equal("Good morning!", lynn.dialogueTree["00"].dialogueText[0]);
			AssertNoExceptions();
		}

		// relationships (gifts, hearts, dating, marriage, divorce)
		[Fact]
		public void DivorceAtBernardsEndsTheMarriageAndSetsSpouseTo40()
		{
			// Only the spouse goes through the manager; Bernard below is made directly and wakes
			// at once.
			var lynn = Manager(Npc("Lynn", Prefabs)).GetRealNPC("Lynn");
			Save.SetProgressStringCharacter("MarriedWith", "Lynn");
			Save.SetProgressBoolCharacter("Married", true);
			Save.SetProgressBoolCharacter("MarriedToLynn", true);
			Save.CurrentSave.characterData.Relationships["Lynn"] = 90f;
			var bernard = Npc("Bernard", Text("BernardCycle1", "Dialogue::Welcome.\nEnd\nDialogue::Welcome back.\nEnd"));
			Set(bernard, "_shopKeeper", true);

			bernard.Interact(0);
			StandIn.RunFrames(90);
			Press(KeyCode.Return); // What services do you provide?
			Press(KeyCode.DownArrow);
			Press(KeyCode.Return); // I'd like to divorce my spouse.
			Assert.StartsWith("Are you sure", DialogueText.text);
			Press(KeyCode.Return); // I'm sure.

			// The spouse drops from 90 to 40 points, and the marriage flags and name are cleared.
			Assert.Equal(40f, Save.CurrentSave.characterData.Relationships["Lynn"]);
			Assert.Equal("", Save.GetProgressStringCharacter("MarriedWith"));
			Assert.False(Save.GetProgressBoolCharacter("Married") || Save.GetProgressBoolCharacter("MarriedToLynn"));
			AssertNoExceptions();
		}

		[Fact]
		public void TheRelationshipsPanelDrawsAnneAt37WithSevenHeartsAndHerKeepsake()
		{
			var prefab = Npc("Anne", Prefabs);
			Set(prefab, "_romanceable", true);
			Manager(prefab);
			// At five points a heart, 37 points give seven full hearts and two fifths of the
			// eighth, which is why the count of sliders at value 1 is 7.
			Save.CurrentSave.characterData.Relationships["Anne"] = 37f;
			// The row is a prefab kept under the inactive Prefabs parent. Its 20 heart sliders
			// each get Fill and Lock children.
			var row = MultiplayerTests.Wire(Ui("Row", Prefabs).AddComponent<RelationshipPanel>());
			row.hearts = new List<Slider>();
			for (int i = 0; i < 20; i++)
			{
				var heart = Ui("Heart" + i, row.transform).AddComponent<Slider>();
				Ui("Fill", heart.transform);
				Ui("Lock", heart.transform);
				row.hearts.Add(heart);
			}
			var go = Ui("Relationships");
			go.SetActive(false);
			var relationships = go.AddComponent<Relationships>();
			Set(relationships, "relationshipPanelPrefab", row);
			Set(relationships, "panel", Ui("Panel", go.transform).transform);
			go.SetActive(true);
			// Frames for the panel to build its rows from the prefab before they are read.
			StandIn.RunFrames(31);

			AssertNoExceptions();
			var drawn = go.GetComponentInChildren<RelationshipPanel>();
			Assert.Equal("Anne", drawn.npcNameTMP.text);
			Assert.Equal(7, drawn.hearts.FindAll(h => h.value >= 1f).Count);
			Assert.Equal("Anne Keepsake", drawn.keepsakeImage.sprite.name);
		}

		[Fact]
		public void UnclosedTagLineStillFinishes()
		{
			// "<b" opens a tag that is never closed; the line must still finish scrolling so its
			// option can be picked.
			Dialogue.PushDialogue(Node("Oops <b", "OK"));
			StandIn.RunFrames(90);
			Press(KeyCode.Return);
			Assert.Equal(new[] { "OK" }, Chosen);
			AssertNoExceptions();
		}

		[Fact]
		public void ADialogueForcedInMidLineReplacesTheLineAndItsOptions()
		{
			Dialogue.PushDialogue(Node("A long first line that is still scrolling when the next one is forced in.", "A"));
			// After 25 frames the long first line is still scrolling when the second node is
			// forced in.
			StandIn.RunFrames(25);
			Dialogue.PushDialogue(Node("Second", "B"), null, true, true);
			StandIn.RunFrames(200);
			Assert.StartsWith("Second", DialogueText.text);
			Press(KeyCode.Return);
			Assert.Equal(new[] { "B" }, Chosen);
			AssertNoExceptions();
		}

		[Fact]
		public void GoingBackMidLineLeavesNoScrollSoundBehind()
		{
			// Counted before the dialogue starts, so any scroll-sound source left behind after
			// going back shows up as a higher count at the end.
			int sounds = Object.FindObjectsOfType<AudioSource>().Length;
			Dialogue.PushDialogue(new DialogueNode { dialogueText = new List<string> { "First.", "A second line still scrolling when the player goes back." } });
			StandIn.RunFrames(90);
			Press(KeyCode.Return, 5);
			// Backspace is held while Return is pressed, so the press goes back to "First."
			// instead of moving on.
			StandIn.SetKey(KeyCode.Backspace, true);
			Press(KeyCode.Return);
			StandIn.SetKey(KeyCode.Backspace, false);
			Assert.StartsWith("First.", DialogueText.text);
			Press(KeyCode.Return);
			StandIn.RunUntil(() => !Dialogue.Scrolling, 5f);
			Press(KeyCode.Return);
			Assert.False(Dialogue.DialogueOnGoing);
			Assert.Equal(sounds, Object.FindObjectsOfType<AudioSource>().Length);
			AssertNoExceptions();
		}

		[Fact]
		public void NpcTreeOpensAtChunkZeroAndOptionLeadsToItsResponse()
		{
			// Made without a parent, so Anne wakes at once and is not spawned by a manager.
			var npc = Npc("Anne");
			// The first cycle waits for 10 relationship points: at 0 it is skipped.
			Set(npc, "_dialogueCycles", new List<DialogueCycle> { new DialogueCycle { relationshipRequirement = 10, text = Text("AnneHeartCycle", "Dialogue::You came back!\nEnd") },
				new DialogueCycle { text = Text("AnneCycle1", "Dialogue::Hello\nOption1::Hi there\nResponse1::Hey XX!\nEnd") } });
			npc.Interact(0);
			StandIn.RunFrames(60);
			// "00" is the opening chunk and "01" the response the option leads to.
			Assert.True(npc.dialogueTree.ContainsKey("00") && npc.dialogueTree.ContainsKey("01"));
			Assert.StartsWith("Hello", DialogueText.text);

			Press(KeyCode.Return);
			StandIn.RunFrames(30);
			Assert.StartsWith("Hey Ann!", DialogueText.text);
			Assert.True(Save.GetProgressBoolCharacter("AnneCycle1"));
			AssertNoExceptions();
		}

		// mail delivered by MailManager and kept in the save
		[Fact]
		public void FriendshipMailWithItsItemSurvivesSaveAndReload()
		{
			// The manager stays inactive while its private nested MailContent list is built by
			// reflection and set. The list's element type is made from that nested type, so the
			// field accepts it.
			var go = new GameObject("MailManager");
			go.SetActive(false);
			var mail = go.AddComponent<MailManager>();
			var contentType = typeof(MailManager).GetNestedType("MailContent", BindingFlags.NonPublic);
			var content = System.Activator.CreateInstance(contentType);
			Set(content, "mailID", MailID.AnneMail10);
			Set(content, "items", new List<ItemInfo> { new ItemInfo { item = ItemDatabase.GetItemData(10100), amount = 2 } });
			var contents = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(contentType));
			contents.Add(content);
			Set(mail, "_mailContents", contents);
			go.SetActive(true);
			Save.CurrentSave.characterData.Relationships["Anne"] = 12f;

			// At 12 points AnneMail10 is delivered and AnneMail40 is not; BernardWelcome also
			// arrives. The character is then written to the test's save folder and read back, so
			// the asserts check the letters and their items after a round trip through the file.
			MailManager.Instance.UpdateMailForDay();
			Save.WriteCharacterToFile();
			Save.LoadAllCharacters();
			Save.LoadCharacter(0);

			var letter = GameSave.CurrentCharacter.Mail[MailID.AnneMail10];
			Assert.Equal(10100, letter.items[0].item.ID());
			Assert.Equal(2, letter.items[0].amount);
			Assert.True(GameSave.CurrentCharacter.Mail.ContainsKey(MailID.BernardWelcome));
			Assert.False(GameSave.CurrentCharacter.Mail.ContainsKey(MailID.AnneMail40));
			AssertNoExceptions();
		}
	}

	/// <summary>
	/// The talking scene with the owner's UI on the player's inventory object, as the player prefab
	/// holds them, and the hearts pop-up.
	/// </summary>
	public class GiftTests : QuestTest
	{
		/// <summary>
		/// The heart panel of the RelationshipHUD, kept so the test can read whether it showed and
		/// how many hearts it drew.
		/// </summary>
		Transform hearts;

		protected override void AddToPlayer(GameObject player)
		{
			base.AddToPlayer(player);
			// In place of the talking scene's bare UI: the owner's UI on the inventory's object, with its windows, settings and map.
			Object.Destroy(UIHandler.Instance.gameObject);
			var inventory = player.GetComponentInChildren<PlayerInventory>(true);
			var ui = inventory.gameObject.AddComponent<UIHandler>();
			foreach (var window in new[] { "_cookingUI", "_inventoryUI", "_craftingTableUI", "_externalUI", "_overnightUI" })
			{
				var w = Ui(window, inventory.transform);
				w.SetActive(false);
				Set(ui, window, w);
			}
			MultiplayerTests.Wire(ui, typeof(PlayerSettings), typeof(Keybind));
			var map = Ui("Map");
			map.SetActive(false);
			ui.map = MultiplayerTests.Wire(map.AddComponent<Map>());
			// The close sound the Prefabs component plays when a window closes, given a nonzero
			// length.
			Object.FindObjectOfType<global::Wish.Prefabs>().closeUISound = new AudioClip { length = 0.1f };
			var heart = Ui("Heart", Prefabs);
			Ui("Fill", heart.transform).AddComponent<Image>();
			var hud = Ui("RelationshipHUD").AddComponent<RelationshipHUD>();
			Set(hud, "heartIconPrefab", heart);
			Set(hud, "heartIconPanel", hearts = Ui("Hearts", hud.transform).transform);
			hearts.gameObject.SetActive(false);
		}

		// a gift shows on the hearts, and is offered once a day
		[Fact]
		public void ALovedGiftFillsTheHeartsAndNoSecondGiftIsOfferedThatDay()
		{
			var prefab = Npc("Lynn", Prefabs, Text("LynnCycle1", "Dialogue::Hi!\nEnd"));
			Set(prefab, "_romanceable", true);
			Set(prefab, "_lovedGifts", new List<ItemData> { ItemDatabase.GetItemData(1000) });
			var lynn = Manager(prefab).GetRealNPC("Lynn");
			Save.CurrentSave.characterData.Relationships["Lynn"] = 10f;

			lynn.Interact(0);
			StandIn.RunFrames(90);
			Press(KeyCode.Return); // Give gift
			Player.Inventory.AddItem(1000, 1, PlayerInventory.GIFT_INDEX); // an apple laid in the gift slot
			Press(KeyCode.Escape); // closing the inventory gives the apple
			Assert.StartsWith("I love it!", DialogueText.text);
			Press(KeyCode.Return);

			// A loved gift raises Lynn from 10 to 12 points.
			Assert.Equal(12f, Save.CurrentSave.characterData.Relationships["Lynn"]);
			Assert.True(hearts.gameObject.activeSelf);
			Assert.Equal(3, hearts.childCount); // two full hearts and two fifths of the third
			lynn.Interact(0);
			StandIn.RunFrames(90);
			Assert.DoesNotContain(lynn.dialogueTree["00"].responses.Values, option => option.responseText() == "Give gift");
			AssertNoExceptions();
		}
	}

	/// <summary>The town with the player's inventory window and its gift slot, and Anne, romanceable, as the NPC manager spawns her.</summary>
	public class SpecialGiftTests : TownTest
	{
		/// <summary>
		/// Builds Anne as a prefab under the inactive Prefabs parent and returns the copy
		/// NPCManager spawns from it, so she runs like any townsperson.
		/// </summary>
		NPCAI Anne()
		{
			// The inventory window's map, as the player's prefab holds it.
			UIHandler.Instance.map = Wire(Make<Map>("Map", Prefabs));
			Make<QuestManager>("QuestManager");
			var go = new GameObject("Anne");
			go.SetActive(false);
			go.transform.SetParent(Prefabs, false);
			Make<Transform>("Graphics", go.transform);
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>();
			var anne = go.AddComponent<NPCAI>();
			Set(anne, "_npcName", "Anne");
			Set(anne, "_romanceable", true);
			var cycle = new TextAsset { name = "AnneCycle1" };
			// TextAsset's text is set through its property, as Set does.
			typeof(TextAsset).GetProperty("text").SetValue(cycle, "Dialogue::Hi!\nEnd");
			Set(anne, "_dialogueCycles", new List<DialogueCycle> { new DialogueCycle { text = cycle } });
			go.SetActive(true);
			var manager = new GameObject("NPCManager");
			manager.SetActive(false);
			Set(manager.AddComponent<NPCManager>(), "_npcPrefabs", new List<NPCAI> { anne });
			manager.SetActive(true);
			return NPCManager.Instance.GetRealNPC("Anne");
		}

		/// <summary>Talks to the NPC, picks "Give gift", puts the item in the gift slot and closes the inventory: the NPC's answer.</summary>
		string Give(NPCAI npc, int id)
		{
			// WaitForLine before Choose, so "Give gift" is picked only once the opening line is on
			// screen.
			npc.Interact(0);
			WaitForLine();
			Choose("Give gift");
			Inv.AddItem(id, 1, PlayerInventory.GIFT_INDEX);
			Press(KeyCode.Escape);
			return WaitForLine();
		}

		// an accepted date gift sets dating; an accepted proposal starts the marriage quest
		[Fact]
		public void AnneAt55TakesTheDateGiftAndDatingAt75TheProposal()
		{
			var anne = Anne();
			Save.CurrentSave.characterData.Relationships["Anne"] = 55f;
			Assert.Equal("I'd love to go out with you!", Give(anne, 502));
			Choose("Sweet.");
			Assert.True(Save.GetProgressBoolCharacter("DatingAnne"));
			// A new day before the second gift, since the gift test shows no second gift is
			// offered on the same day.
			DayCycle.Instance.GoToNextDay();
			Save.CurrentSave.characterData.Relationships["Anne"] = 75f;
			Assert.Equal("Yes! Of course I'll marry you!", Give(anne, 6107));
			Choose("I can't wait!");
			Assert.True(Player.QuestList.HasQuest("AnneMarriageQuest"));
			// The accepted proposal item leaves the inventory.
			Assert.Equal(0, Inv.GetAmount(6107));
			NoExceptions();
		}
	}
}
