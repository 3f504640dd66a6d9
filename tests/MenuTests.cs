using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Wish.Tests
{
	public class MenuTests : GameTest
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// A component as its scene or prefab holds it: built inactive, every unset object field
		/// given its own object (a game component's own fields filled the same way), then enabled.
		/// </summary>
		static T Build<T>(GameObject go = null, int depth = 1) where T : Component
		{
			go = go ?? new GameObject(typeof(T).Name);
			bool active = go.activeSelf;
			go.SetActive(false);
			var component = go.GetComponent<T>() ?? go.AddComponent<T>();
			Wire(component, depth);
			go.SetActive(active || go.transform.parent == null);
			return component;
		}

		static void Wire(object target, int depth)
		{
			for (var type = target.GetType(); type != null && type.Namespace == "Wish"; type = type.BaseType)
				foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(target) as UnityEngine.Object != null)
						continue;
					var parent = ((Component)target).transform;
					if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform))
					{
						var go = new GameObject(field.Name);
						go.transform.SetParent(parent);
						field.SetValue(target, field.FieldType == typeof(Transform) ? go.transform : go);
					}
					else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType != typeof(Player))
					{
						var child = new GameObject(field.Name);
						child.transform.SetParent(parent);
						child.SetActive(false);
						var component = (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(field.FieldType).Invoke(child, null);
						if (depth > 0 && field.FieldType.Namespace == "Wish")
							Wire(component, depth - 1);
						child.SetActive(true);
						field.SetValue(target, component);
					}
				}
		}

		/// <summary>
		/// The main menu scene: the shared GameSave and clothing styles, the screen fade, the menu
		/// controller with its screens, the preview player, and under the new-character screen the
		/// character creator with its preview, as the scene wires them.
		/// </summary>
		static (MainMenuController menu, CharacterCreation creation) MainMenu()
		{
			StandIn.SetBuildScenes(Host.Program.BuildScenes);
			SceneManager.LoadScene(1);
			StandIn.Step();
			new GameObject("GameSave").AddComponent<GameSave>();
			new GameObject("ClothingStyles").AddComponent<CharacterClothingStyles>();
			Build<ScenePortalManager>();
			var go = new GameObject("MainMenu");
			go.SetActive(false);
			var menu = go.AddComponent<MainMenuController>();
			menu.mainMenuPlayerController = PreviewPlayer();
			menu.newCharacterMenu = new GameObject("newCharacterMenu");
			menu.newCharacterMenu.transform.SetParent(go.transform);
			var creationObject = new GameObject("CharacterCreation");
			creationObject.transform.SetParent(menu.newCharacterMenu.transform);
			creationObject.SetActive(false);
			var creation = menu.characterCreation = creationObject.AddComponent<CharacterCreation>();
			typeof(CharacterCreation).GetField("_layers", Fields).SetValue(creation, menu.mainMenuPlayerController.AnimationLayers);
			var tabs = Enumerable.Range(0, 10).Select(i => new GameObject("Tab" + i).AddComponent<UnityEngine.UI.Button>()).ToList();
			typeof(CharacterCreation).GetField("layerButtons", Fields).SetValue(creation, tabs);
			foreach (Race race in Enum.GetValues(typeof(Race)))
			{
				creation.raceDescriptions[race] = race + " description";
				creation.RaceSprites[race] = null;
			}
			Wire(creation, 1);
			creationObject.SetActive(true);
			var previewObject = new GameObject("Preview");
			previewObject.transform.SetParent(menu.newCharacterMenu.transform);
			previewObject.SetActive(false);
			menu.createCharacterAnimationLayers = previewObject.AddComponent<PlayerAnimationLayersMainMenu>();
			typeof(PlayerAnimationLayersMainMenu).GetField("_characterCreation", Fields).SetValue(menu.createCharacterAnimationLayers, creation);
			Wire(menu.createCharacterAnimationLayers, 0);
			previewObject.SetActive(true);
			Wire(menu, 2);
			go.SetActive(true);
			return (menu, creation);
		}

		/// <summary>The player the menu shows walking, with its animation layers.</summary>
		static Player PreviewPlayer()
		{
			var go = new GameObject("MainMenuPlayer");
			go.SetActive(false);
			go.AddComponent<Rigidbody2D>();
			new GameObject("Graphics").transform.SetParent(go.transform);
			var layers = new GameObject("Animation").AddComponent<PlayerAnimationLayers>();
			layers.transform.SetParent(go.transform);
			foreach (FieldInfo f in typeof(PlayerAnimationLayers).GetFields(Fields))
				if (f.FieldType == typeof(MeshGenerator) || f.FieldType == typeof(AnimationIndex))
				{
					var part = new GameObject(f.Name);
					part.transform.SetParent(layers.transform);
					f.SetValue(layers, f.FieldType == typeof(MeshGenerator) ? part.AddComponent<MeshGenerator>() : part.AddComponent<AnimationIndex>());
				}
			var useItem = new GameObject("UseItem");
			useItem.transform.SetParent(layers.transform);
			typeof(PlayerAnimationLayers).GetField("_useItem", Fields).SetValue(layers, useItem.transform);
			var player = go.AddComponent<Player>();
			typeof(PlayerAnimationLayers).GetField("_player", Fields).SetValue(layers, player);
			go.SetActive(true);
			return player;
		}

		// A2: create a character
		[Fact]
		public void NewCharacterIsNamedStyledAndSavedOnConfirm()
		{
			var (menu, creation) = MainMenu();
			StandIn.Step();
			menu.SetSinglePlayer();
			menu.NewCharacterMenu();
			creation.GenerateNewCharacter();
			creation.nameInputField.text = "Ann";
			creation.SetCharacterName();
			StandIn.Step();

			var ann = creation.CurrentCharacter;
			Assert.Equal("Ann", ann.characterName);
			Assert.True(ann.male);
			Assert.Equal((byte)Race.Human, ann.race);
			foreach (ClothingLayer layer in CharacterClothingStyles.OrderedIDs.Keys)
				Assert.Equal(CharacterClothingStyles.OrderedIDs[layer][0], ann.StyleData[(byte)layer]);
			Assert.All(ann.Professions.Values, p => Assert.Equal(0, p.experience));
			Assert.True(menu.confirmCharacterButton.interactable);

			creation.SetRace("Naga");
			var tabs = (System.Collections.Generic.List<UnityEngine.UI.Button>)typeof(CharacterCreation).GetField("layerButtons", Fields).GetValue(creation);
			Assert.Equal(new[] { false, false, false, true }, tabs.Skip(6).Select(t => t.gameObject.activeSelf));

			creation.nameInputField.text = "";
			StandIn.Step();
			Assert.False(menu.confirmCharacterButton.interactable);
			Assert.True(((GameObject)typeof(CharacterCreation).GetField("forgotToNameCharacterText", Fields).GetValue(creation)).activeSelf);

			creation.nameInputField.text = "Ann";
			StandIn.Step();
			menu.confirmCharacterButton.onClick.Invoke();
			StandIn.Step();
			Assert.True(File.Exists(Path.Combine(DataPath, "Saves", "Ann.save")));
			var save = GameSave.Instance.CurrentSave;
			Assert.Equal(800, save.worldData.coins);
			Assert.Equal(10100, save.characterData.Items[1].Item.ID());
			File.WriteAllLines("/tmp/menu-log.txt", Log);
			AssertNoExceptions();
		}

		// A4: settings, key binds and the cheat console
		[Fact]
		public void SettingsScreenRebindsAKeyAndUnlocksCheatsWithThePassword()
		{
			Settings.LoadSettings();
			var console = new GameObject("Console").AddComponent<QFSW.QC.QuantumConsole>();
			var settings = Build<PlayerSettings>();
			StandIn.Step();
			Assert.True(File.Exists(Path.Combine(DataPath, "settings.save")));
			Assert.Equal(KeyCode.Space, Settings.UserSettings.GetKeyBind(Button.Jump).keyCode);

			settings.SetZoomLevel(0.3f);
			var zoomText = (TextMeshProUGUI)typeof(PlayerSettings).GetField("zoomTMP", Fields).GetValue(settings);
			var zoomSlider = (UnityEngine.UI.Slider)typeof(PlayerSettings).GetField("zoomSlider", Fields).GetValue(settings);
			Assert.Equal("3x", zoomText.text);
			Assert.Equal(0.5f, zoomSlider.value);

			settings.OpenKeybindsPanel();
			StandIn.Step();
			var row = UnityEngine.Object.FindObjectsOfType<Keybind>().Where(k => k.transform.parent.name == "keyBindsParent").Single(k => k.keybindTMP.text.StartsWith("Spell 1"));
			Assert.Equal("Spell 1: Q", row.keybindTMP.text);
			row.rebindButton.onClick.Invoke();
			Assert.False(PlayerInput.AllowInput);
			StandIn.SetKey(KeyCode.T, true);
			StandIn.Step();
			StandIn.SetKey(KeyCode.T, false);
			Assert.Equal("Spell1: T", row.keybindTMP.text);
			Assert.True(PlayerInput.AllowInput);
			Settings.LoadSettings();
			Assert.Equal(KeyCode.T, Settings.UserSettings.GetKeyBind(Button.Spell1).keyCode);
			// The defaults a fresh settings file starts from are left as they were.
			Assert.Equal(KeyCode.Q, new UserSettings().GetKeyBind(Button.Spell1).keyCode);

			var password = (TMP_InputField)typeof(PlayerSettings).GetField("cheatPasswordInputField", Fields).GetValue(settings);
			password.text = "letmein";
			settings.AttemptToConfirmCheatsPassword();
			Assert.False(Settings.EnableCheats);
			password.text = "ImACheater";
			settings.AttemptToConfirmCheatsPassword();
			Assert.True(Settings.EnableCheats);
			Assert.True(console.GenerateCommands);
			AssertNoExceptions();
		}
	}
}
