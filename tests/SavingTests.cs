using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using ZeroFormatter;

namespace Wish.Tests
{
	public class SavingTests : GameTest
	{
		static GameSave NewGameSave() => new GameObject("GameSave").AddComponent<GameSave>();

		static void SetField(object target, string name, object value) =>
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
				?.SetValue(target, value);

		// A chest as its prefab holds it: a hidden UI and a three-slot inventory for its contents.
		static Chest NewChest()
		{
			var go = new GameObject("Chest");
			go.SetActive(false);
			var chest = go.AddComponent<Chest>();
			var ui = new GameObject("ChestUI");
			var inventory = new GameObject("ChestInventory").AddComponent<Inventory>();
			for (int i = 0; i < 3; i++)
				new GameObject("Slot").AddComponent<Slot>().transform.SetParent(inventory.transform);
			SetField(chest, "ui", ui);
			SetField(chest, "sellingInventory", inventory);
			SetField(chest, "playerInventory", new GameObject("PlayerInventory").AddComponent<Inventory>());
			go.SetActive(true);
			// Placing a decoration hands it its meta, empty for a new chest (GameManager.SetDecorationSubTile).
			chest.SetMeta(new DecorationPositionData());
			return chest;
		}

		static Inventory Contents(Chest chest) => (Inventory)typeof(Chest).GetField("sellingInventory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chest);

		// save and load the game file, including decoration meta
		[Fact]
		public void SavedCharacterLoadsBackEqual()
		{
			var save = NewGameSave();
			save.AddNewCharacter(new CharacterData { characterName = "Ann" });
			save.SetProgressBoolCharacter("Intro", true);
			save.CurrentSave.worldData.coins = 750;
			save.WriteCharacterToFile();
			Assert.True(File.Exists(Path.Combine(DataPath, "Saves", "Ann.save")));

			save.LoadAllCharacters();
			save.LoadCharacter(0);
			var loaded = save.CurrentSave;
			Assert.Equal("Ann", loaded.characterData.characterName);
			Assert.Equal(750, loaded.worldData.coins);
			Assert.Equal(new DateTime(1, 2, 1, 6, 0, 0, DateTimeKind.Utc), loaded.worldData.time);
			Assert.True(save.GetProgressBoolCharacter("Intro"));
			Assert.Equal(10100, loaded.characterData.Items[1].Item.ID());
			Assert.Equal(1, loaded.characterData.Items[1].Amount);
			AssertNoExceptions();
		}

		[Fact]
		public void ChestContentsSurviveTheSaveFileThroughTheirMeta()
		{
			var save = NewGameSave();
			save.AddNewCharacter(new CharacterData { characterName = "Ann" });
			var chest = NewChest();
			Contents(chest).AddItem(10100, 1, 2, false);
			chest.SaveMeta();
			save.SaveDecoration(new DecorationPositionData { x = 4, y = 5, z = 0, id = 5, sceneID = 3, meta = chest.meta });
			save.WriteCharacterToFile();

			save.LoadAllCharacters();
			save.LoadCharacter(0);
			var stored = save.CurrentWorld.Decorations[3].Values.Single();
			var loadedChest = NewChest();
			loadedChest.SetMeta(stored);
			var slot = Contents(loadedChest).Items[2];
			Assert.Equal(10100, slot.item.ID());
			Assert.Equal(1, slot.amount);
			Assert.True(Contents(loadedChest).Items[0].item.ID() == 0);
			// A plain meta class keeps the generator's byte layout.
			Assert.Equal("1700000002000000140000001500000016000000010001",
				Convert.ToHexString(ZeroFormatterSerializer.Serialize(new TreeSaveData { fallen = true, mushroom = true })));
			AssertNoExceptions();
		}

		// progress flags and shared currencies
		[Fact]
		public void ProgressFlagsAndCoinsFollowTheSaveRules()
		{
			var save = NewGameSave();
			save.AddNewCharacter(new CharacterData { characterName = "Ann" });
			save.SetProgressIntCharacter("Days", 5);
			Assert.Equal(new byte[] { 5, 0, 0, 0 }, save.CurrentSave.characterData.Progress["Days".GetStableHashCode()]);
			Assert.Equal(5, save.GetProgressIntCharacter("Days"));
			Assert.True(save.GetProgressBoolCharacter("Days"));

			save.AddCoins(0, -1000, playAudio: false);
			Assert.Equal(-200, save.CurrentWorld.coins);

			// A client's world write made before the host's world arrives is applied once it has loaded.
			string raised = null;
			GameSave.onSetProgressBoolWorld += (id, value) => raised = id;
			GameManager.Multiplayer = true;
			GameManager.Host = false;
			try
			{
				save.SetProgressBoolWorld("Bridge", true);
				Assert.Null(raised);
				save.LoadedWorld = new WorldData();
				ScenePortalManager.onLoadedWorld?.Invoke();
				Assert.True(save.GetProgressBoolWorld("Bridge"));
				Assert.Equal("Bridge", raised);
			}
			finally
			{
				GameManager.Multiplayer = false;
				GameManager.Host = true;
				GameSave.onSetProgressBoolWorld = null;
			}
			AssertNoExceptions();
		}
	}
}
