using System.Collections.Generic;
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
	public abstract class WorldTest : GameTest
	{
		protected GameSave Save;
		protected Player Player;
		protected DialogueController Dialogue;
		protected TextMeshProUGUI DialogueText;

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

		protected static GameObject Ui(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			go.AddComponent<RectTransform>();
			if (parent) go.transform.SetParent(parent);
			return go;
		}

		protected WorldTest()
		{
			Save = new GameObject("GameSave").AddComponent<GameSave>();
			Save.AddNewCharacter(new CharacterData { characterName = "Ann" });
			Save.LoadedGame = true;
			new GameObject("GameManager").AddComponent<GameManager>();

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
			var option = Ui("Option");
			option.AddComponent<TextMeshProUGUI>();
			var trigger = option.AddComponent<EventTrigger>();
			foreach (var id in new[] { EventTriggerType.PointerClick, EventTriggerType.PointerEnter, EventTriggerType.PointerExit })
				trigger.triggers.Add(new EventTrigger.Entry { eventID = id });
			Set(Dialogue, "_optionPrefab", option);
			box.SetActive(true);
			playerObject.SetActive(true);
			Player.InitializeAsOwner(true);
		}

		/// <summary>Presses a key for one frame, then lets the box settle.</summary>
		protected static void Press(KeyCode key, int framesAfter = 60)
		{
			StandIn.SetKey(key, true);
			StandIn.Step();
			StandIn.SetKey(key, false);
			StandIn.RunFrames(framesAfter);
		}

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

		protected readonly List<string> Chosen = new List<string>();

		protected static TextAsset Text(string name, string text)
		{
			var asset = new TextAsset { name = name };
			Set(asset, "text", text);
			return asset;
		}

		/// <summary>A townsperson as its prefab holds it: graphics child, body, name and dialogue cycles.</summary>
		protected static NPCAI Npc(string name, params TextAsset[] cycles)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			new GameObject("Graphics").transform.SetParent(go.transform);
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>();
			var npc = go.AddComponent<NPCAI>();
			Set(npc, "_npcName", name);
			Set(npc, "_dialogueCycles", new List<TextAsset>(cycles));
			go.SetActive(true);
			return npc;
		}
	}

	public class NPCTests : WorldTest
	{
		// I1: talk (the dialogue box and NPC dialogue trees)
		[Fact]
		public void DialogueShowsNameAndPicksOptionWithArrowAndEnter()
		{
			Dialogue.PushDialogue(Node("Hi XX", "A", "B"));
			Dialogue.PushDialogue(Node("ignored"));
			StandIn.RunFrames(90);
			// Shown in full: the hidden tail behind the zero-alpha tag is empty.
			Assert.StartsWith("Hi Ann<alpha=#00", DialogueText.text);

			Press(KeyCode.DownArrow);
			Press(KeyCode.Return);
			StandIn.RunFrames(60);

			Assert.Equal(new[] { "B" }, Chosen);
			Assert.False(Dialogue.DialogueOnGoing);
			AssertNoExceptions();
		}

		[Fact]
		public void UnclosedTagLineStillFinishes()
		{
			Dialogue.PushDialogue(Node("Oops <b", "OK"));
			StandIn.RunFrames(90);
			Press(KeyCode.Return);
			Assert.Equal(new[] { "OK" }, Chosen);
			AssertNoExceptions();
		}

		[Fact]
		public void NpcTreeOpensAtChunkZeroAndOptionLeadsToItsResponse()
		{
			var npc = Npc("Anne", Text("AnneCycle1", "Dialogue::Hello\nOption1::Hi there\nResponse1::Hey XX!\nEnd"));
			npc.Interact(0);
			StandIn.RunFrames(60);
			Assert.True(npc.dialogueTree.ContainsKey("00") && npc.dialogueTree.ContainsKey("01"));
			Assert.StartsWith("Hello", DialogueText.text);

			Press(KeyCode.Return);
			StandIn.RunFrames(30);
			Assert.StartsWith("Hey Ann!", DialogueText.text);
			Assert.True(Save.GetProgressBoolCharacter("AnneCycle1"));
			AssertNoExceptions();
		}
	}
}
