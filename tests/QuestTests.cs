/*
 * Tests quests: accepting one from an NPC's dialogue, tracking the items it needs, turning it in
 * through the reward popup, dialogue overrides tied to quest steps, and bulletin board tasks.
 * QuestTest adds the quest log, the panel and tracking templates, the start banner, QuestManager
 * and the reward popup to the talking scene's player, filling private fields by name with Set.
 * QuestNpc spawns a townsperson with quest icons through the NPC manager. The tests advance
 * frames, press keys and call click handlers directly, then check the inventory, the save and the
 * quest log.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	/// <summary>
	/// The talking scene with the quest parts: the player's inventory and quest log (panel and
	/// tracking prefabs, start banner), the quest manager and the reward popup.
	/// </summary>
	public abstract class QuestTest : TalkTest
	{
		protected QuestList Quests;
		protected CanvasGroup Banner;
		protected TextMeshProUGUI BannerName;
		protected QuestRewards Rewards;

		protected QuestTest()
		{
			// The player's animation layers get 32 empty style names.
			CharacterClothingStyles.Instance.SetCharacterStyles(Player.AnimationLayers, Enumerable.Repeat("", 32).ToList());
		}

		protected override void AddToPlayer(GameObject player)
		{
			new GameObject("ClothingStyles").AddComponent<CharacterClothingStyles>();
			new GameObject("ClothingLoader").AddComponent<ClothingLoader>();
			// Sets the player on the animation layers built under the player object.
			Set(WorldTest.Layers(player.transform), "_player", Player);
			WorldTest.Inventory(player.transform);
			var log = Ui("QuestLog", player.transform);
			Quests = log.AddComponent<QuestList>();
			// The panel and tracking templates go under Prefabs and are never active themselves.
			var panel = MultiplayerTests.Wire(Ui("QuestPanel", Prefabs).AddComponent<QuestPanel>());
			var tracking = Ui("Tracking", Prefabs).AddComponent<QuestTrackingDescription>();
			tracking.questName = tracking.gameObject.AddComponent<TextMeshProUGUI>();
			// The tracking text is also the TextSizer's text, so both refer to the same
			// TextMeshProUGUI.
			tracking.gameObject.AddComponent<TextSizer>().text = tracking.questName;
			Set(Quests, "questPanelPrefab", panel);
			Set(Quests, "questTrackingDescriptionPrefab", tracking);
			Set(Quests, "questListPanel", Ui("List", log.transform).transform);
			Set(Quests, "questTrackingPanel", Ui("Tracker", log.transform).transform);
			Set(Quests, "questStart", Banner = Ui("Banner", log.transform).AddComponent<CanvasGroup>());
			Set(Quests, "questStartNameTMP", BannerName = Banner.gameObject.AddComponent<TextMeshProUGUI>());

			// global:: is needed because the inherited member Prefabs, a Transform, hides the type
			// of the same name.
			var prefabs = Object.FindObjectOfType<global::Wish.Prefabs>();
			prefabs.Heart = Ui("Heart", Prefabs);
			prefabs.bronzeQuality = Ui("Bronze", Prefabs);
			// The heart animation gets an empty frame list in its private _frames.
			Set(prefabs.HeartAnimation = ScriptableObject.CreateInstance<AnimationClip>(), "_frames", new List<Sprite>());
			new GameObject("QuestManager").AddComponent<QuestManager>();
			UIHandler.Instance.selector = Ui("Selector").AddComponent<Selector>();
			var popup = Ui("QuestRewards");
			// The popup stays inactive while it is wired and its two slot lists are filled, then
			// wakes with them set.
			popup.SetActive(false);
			Rewards = MultiplayerTests.Wire(popup.AddComponent<QuestRewards>());
			Set(Rewards, "choiceRewards", Slots(2, popup.transform));
			Set(Rewards, "guaranteedRewards", Slots(2, popup.transform));
			popup.SetActive(true);
		}

		/// <summary>
		/// Builds count wired ItemImage slots named Slot0, Slot1 and so on under parent.
		/// </summary>
		protected static List<ItemImage> Slots(int count, Transform parent) =>
			Enumerable.Range(0, count).Select(i => MultiplayerTests.Wire(Ui("Slot" + i, parent).AddComponent<ItemImage>())).ToList();

		/// <summary>
		/// Calls the click handler directly with a new PointerEventData instead of sending a
		/// pointer event.
		/// </summary>
		protected static void Click(Component target) => ((IPointerClickHandler)target).OnPointerClick(new PointerEventData());

		/// <summary>A townsperson spawned by the NPC manager, with the quest icons over its head.</summary>
		protected NPCAI QuestNpc(string name, params TextAsset[] cycles)
		{
			var prefab = Npc(name, Prefabs, cycles);
			var icons = new GameObject("QuestIcons").AddComponent<NPCQuestIcons>();
			icons.transform.SetParent(prefab.transform);
			Set(icons, "questReadyIcon", new GameObject("Ready"));
			Set(icons, "questCompleteIcon", new GameObject("Complete"));
			// The NPC returned is the one the manager spawned from the prefab, not the prefab
			// itself.
			return Manager(prefab).GetRealNPC(name);
		}
	}

	public class QuestTests : QuestTest
	{
		// quests (accept, track, turn in, rewards)
		[Fact]
		public void AppleQuestAcceptedFromAnneTracksApplesAndTurnsInForRewardsAndHearts()
		{
			// Choosing "Sure!" runs the dialogue command that starts PracticeApplesQuest.
			var anne = QuestNpc("Anne", Text("AnneCycle1", "Dialogue::Could you bring me apples?\nOption1::Sure!//Quest Start PracticeApplesQuest\nEnd"));
			anne.Interact(0);
			StandIn.RunFrames(90);
			Press(KeyCode.Return); // Sure!
			Assert.True(Quests.HasQuest("PracticeApplesQuest"));
			Assert.Equal("Practice Apples", BannerName.text);
			StandIn.RunFrames(140); // the banner holds for 4 s, then fades over 2
			// 140 frames in, the banner is still fully shown; 240 frames later it has faded to 0.
			Assert.Equal(1f, Banner.alpha);
			StandIn.RunFrames(240);
			Assert.Equal(0f, Banner.alpha);

			Player.Inventory.AddItem(1000, 3, true);
			StandIn.Step();
			var bundle = Quests.questLog["PracticeApplesQuest"];
			// Three of item 1000 show as "3 / 5" on the quest panel.
			Assert.Contains(" - Apple 3 / 5", bundle.questPanel.questProgress.text);
			Assert.Contains("Practice Apples", bundle.questTrackingDescription.questName.text);
			Player.Inventory.AddItem(1000, 2, true);
			StandIn.Step();
			// Five apples make the quest ready to turn in to Anne.
			Assert.Equal("PracticeApplesQuest", anne.QuestToTurnIn);

			anne.Interact(0);
			StandIn.RunFrames(90);
			Assert.StartsWith("Thank you for the apples!", DialogueText.text);
			Press(KeyCode.Return); // No problem.
			Click(Field<UnityEngine.UI.Button>(Rewards, "acceptButton"));
			StandIn.RunFrames(30);

			// Turning in takes all five apples and gives 2 of item 2005.
			Assert.Equal((0, 2), (Player.Inventory.GetAmount(1000), Player.Inventory.GetAmount(2005)));
			// Turning in also gives 2 relationship points with Anne and sets PracticeApplesDone.
			Assert.Equal(2f, Save.CurrentSave.characterData.Relationships["Anne"]);
			Assert.True(Save.GetProgressBoolCharacter("PracticeApplesDone"));
			Assert.False(Quests.HasQuest("PracticeApplesQuest"));
			Assert.True(Quests.QuestComplete("PracticeApplesQuest"));
			AssertNoExceptions();
		}

		/// <summary>A scene object that overrides the NPC's dialogue for one step of the quest.</summary>
		static GameObject Override(string quest, string progressTrigger, NPCAI npc, string overrideText)
		{
			var go = new GameObject(quest + "Talk");
			// Inactive while its private fields are set, so it wakes with the quest, trigger, NPC
			// and text in place.
			go.SetActive(false);
			var talk = go.AddComponent<QuestDialogueOverride>();
			Set(talk, "quest", QuestManager.Instance.GetQuest(quest));
			Set(talk, "progressTrigger", progressTrigger);
			Set(talk, "npc", npc);
			Set(talk, "overrideText", overrideText);
			go.SetActive(true);
			return go;
		}

		[Fact]
		public void QuestObjectCompletesTheDeliveryAndAChoiceRewardNeedsAPickBeforeAccept()
		{
			var anne = QuestNpc("Anne", Text("AnneCycle1", "Dialogue::Hello there.\nEnd"));
			var go = Override("FireCrystalDeliveryQuest", "Delivered", anne, "Is that my crystal?");
			QuestManager.Instance.Initialize();
			// Initialize hides the override until the quest is held.
			Assert.False(go.activeSelf); // hidden until the quest is held
			Quests.StartQuest("FireCrystalDeliveryQuest");
			anne.Interact(0);
			StandIn.RunFrames(90);
			Assert.StartsWith("Is that my crystal?", DialogueText.text);
			Press(KeyCode.Return); // Thanks.
			Assert.Equal("FireCrystalDeliveryQuest", anne.QuestToTurnIn);

			anne.Interact(0); // no end text: the rewards open at once
			var accept = Field<UnityEngine.UI.Button>(Rewards, "acceptButton");
			// Accepting before a choice is picked keeps the popup open; picking choice slot 1 and
			// accepting again closes it.
			Click(accept);
			Assert.True(Rewards.AcceptingRewards);
			Field<List<ItemImage>>(Rewards, "choiceRewards")[1].OnPointerDown(new PointerEventData());
			Click(accept);
			Assert.False(Rewards.AcceptingRewards);
			// The crystal delivery pays 2 of item 1600.
			Assert.Equal((0, 2), (Player.Inventory.GetAmount(1000), Player.Inventory.GetAmount(1600)));
			Assert.True(Quests.QuestComplete("FireCrystalDeliveryQuest"));
			AssertNoExceptions();
		}

		[Fact]
		public void AnAnsweredOverrideStaysAnsweredWhenAnotherQuestIsAccepted()
		{
			var anne = QuestNpc("Anne", Text("AnneCycle1", "Dialogue::Hello there.\nEnd"));
			Override("PracticeApplesQuest", "AskedAboutApples", anne, "Found any apples yet?");
			QuestManager.Instance.Initialize();
			Quests.StartQuest("PracticeApplesQuest");
			anne.Interact(0);
			StandIn.RunFrames(90);
			Assert.StartsWith("Found any apples yet?", DialogueText.text);
			Press(KeyCode.Return); // Thanks.

			// Starting a second quest must not bring back the override already answered, so Anne
			// falls back to her default line.
			Quests.StartQuest("FireCrystalDeliveryQuest");
			anne.Interact(0);
			StandIn.RunFrames(90);
			Assert.StartsWith("Hello there.", DialogueText.text);
			AssertNoExceptions();
		}

		// bulletin boards
		[Fact]
		public void TheHomeTownBoardOffersItsFirstTasksAndAcceptingOneStartsItAndDimsItsNote()
		{
			Manager();
			var tasks = new GameObject("BulletinBoardManager");
			tasks.SetActive(false);
			var manager = tasks.AddComponent<BulletinBoardManager>();
			// The home town pool holds two quests in this order; the other two pools each hold
			// only Intro1Quest.
			Set(manager, "sunHavenBulletinBoardQuests", new[] { "FireCrystalDeliveryQuest", "PracticeApplesQuest" }.Select(QuestManager.Instance.GetQuest).ToList());
			foreach (string pool in new[] { "withergateBulletinBoardQuests", "nelvariBulletinBoardQuests" })
				Set(manager, pool, new List<QuestAsset> { QuestManager.Instance.GetQuest("Intro1Quest") });
			tasks.SetActive(true);
			var go = new GameObject("BulletinBoard");
			go.SetActive(false);
			var board = MultiplayerTests.Wire(go.AddComponent<BulletinBoard>(), typeof(TaskPostit), typeof(TaskPopup));
			MultiplayerTests.Wire(Ui("QuestIcons", go.transform).AddComponent<NPCQuestIcons>());
			// inOrder is set to true before the board wakes.
			Set(board, "inOrder", true);
			var notes = new[] { "task1", "task2" }.Select(f => Field<TaskPostit>(board, f)).ToArray();
			foreach (var note in notes) Set(note, "rewardIcons", Slots(3, note.transform));
			var popup = Field<TaskPopup>(board, "taskPopup");
			Set(popup, "itemIcons", Slots(3, popup.transform));
			// The popup's button is hooked to AcceptQuest by hand.
			Field<UnityEngine.UI.Button>(popup, "button").onClick.AddListener(popup.AcceptQuest);
			go.SetActive(true);
			StandIn.Step();
			board.Initialize();

			// each town's board draws its tasks from its own pool
			Assert.Equal("Intro1Quest", Save.GetProgressStringCharacter("WithergateTask0"));
			board.Interact(0);
			Assert.True(Field<GameObject>(board, "ui").activeSelf);
			// The two notes show the home town pool in its order.
			Assert.Equal(new[] { "Fire Crystal Delivery", "Practice Apples" }, notes.Select(n => Field<TextMeshProUGUI>(n, "questNameTMP").text));
			Click(notes[1]);
			Assert.Equal("Bring Anne five apples.", Field<TextMeshProUGUI>(popup, "questDecriptionTMP").text);
			Click(Field<UnityEngine.UI.Button>(popup, "button"));
			StandIn.Step();

			Assert.True(Quests.HasQuest("PracticeApplesQuest"));
			// Accepting the second note, index 1, sets AcceptedSunHavenTask1.
			Assert.True(Save.GetProgressBoolCharacter("AcceptedSunHavenTask1"));
			Assert.False(popup.gameObject.activeSelf);
			var dimmed = Field<CanvasGroup>(notes[1], "canvasGroup");
			// An accepted note is dimmed to 0.66 and turned non-interactable, so clicking it again
			// opens no popup.
			Assert.Equal((0.66f, false), (dimmed.alpha, dimmed.interactable));
			Click(notes[1]);
			Assert.False(popup.gameObject.activeSelf);
			AssertNoExceptions();
		}

		/// <summary>
		/// Reads only non-public instance fields declared on the target's own type; GetField
		/// returns null for any other field, and the GetValue call on that null then throws.
		/// </summary>
		static T Field<T>(object target, string name) =>
			(T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
	}
}
