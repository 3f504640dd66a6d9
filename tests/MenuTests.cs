/*
 * Builds the main menu and the scenes the game loads from it out of bare GameObjects, then checks
 * character creation, the save list, entering and leaving a world, and the settings screen. Build
 * and Wire fill a component's unset serialized references with freshly made children by
 * reflection. Each component's object is kept inactive until that is done, so its startup code
 * sees a filled object. MainMenu and LoadScreenWithAnn give each test a ready menu. PlayerScene is
 * hooked to sceneLoaded by the tests that start a game, and Dispose unhooks it.
 */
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
		/// <summary>
		/// Instance fields of any visibility; Wire adds DeclaredOnly so each level of the class
		/// chain is visited once.
		/// </summary>
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// A component as its scene or prefab holds it: built inactive, every unset object field
		/// given its own object (a game component's own fields filled the same way), then enabled.
		/// </summary>
		static T Build<T>(GameObject go = null, int depth = 1) where T : Component
		{
			go = go ?? new GameObject(typeof(T).Name);
			bool active = go.activeSelf;
			// Unity defers Awake and OnEnable on an inactive object, so the component first runs
			// once Wire has filled it.
			go.SetActive(false);
			var component = go.GetComponent<T>() ?? go.AddComponent<T>();
			Wire(component, depth);
			// A root object is always switched on, even if it came in inactive. A child gets back
			// the state it had.
			go.SetActive(active || go.transform.parent == null);
			return component;
		}

		static void Wire(object target, int depth)
		{
			// The walk up the base classes stops at the first type outside the Wish namespace, so
			// Unity's own base classes are never touched.
			for (var type = target.GetType(); type != null && type.Namespace == "Wish"; type = type.BaseType)
				foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					// The field is skipped if it is readonly, private without SerializeField, or
					// already holds an object; Unity's overloaded != counts a destroyed object as
					// empty. Fields of non-Unity types pass this check but match neither branch
					// below and stay as they are.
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
						// The child is inactive while its component is added and, for Wish types,
						// wired. Depth counts the levels still allowed:
						// Build<LoadCharacterMenu>(go, 1) fills the menu's fields and those of its
						// Wish components, but not a third level.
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
		/// The main menu scene over the shared manager (GameSave, clothing styles, the screen fade,
		/// Forge's thread manager and logger): the menu controller with its screens, the preview
		/// player, the character creator with its preview under the new-character screen, and the
		/// save list under the load screen, as the scene wires them.
		/// </summary>
		static (MainMenuController menu, CharacterCreation creation) MainMenu()
		{
			StandIn.SetBuildScenes(Host.Program.BuildScenes);
			// The scene list is set before loading index 1, so the load resolves against the
			// game's own build scenes.
			SceneManager.LoadScene(1);
			StandIn.Step();
			// The shared manager of the first scene; the item database the boot loaded stays.
			var (items, ids) = (ItemDatabase.items, ItemDatabase.ids);
			var shared = new GameObject("SharedManager").AddComponent<SharedManager>().transform;
			(ItemDatabase.items, ItemDatabase.ids, ItemDatabase.constructed) = (items, ids, true);
			new GameObject("GameSave").AddComponent<GameSave>().transform.SetParent(shared);
			new GameObject("ClothingStyles").AddComponent<CharacterClothingStyles>().transform.SetParent(shared);
			var fade = new GameObject("ScenePortalManager");
			fade.transform.SetParent(shared);
			Build<ScenePortalManager>(fade);
			new GameObject("MainThreadManager").AddComponent<BeardedManStudios.Forge.Networking.Unity.MainThreadManager>().transform.SetParent(shared);
			new GameObject("BMSLogger").AddComponent<BeardedManStudios.Forge.Networking.Unity.BMSLogger>().transform.SetParent(shared);

			var go = new GameObject("MainMenu");
			// The menu object stays inactive while its screens are attached, so MainMenuController
			// starts with every reference in place.
			go.SetActive(false);
			var menu = go.AddComponent<MainMenuController>();
			menu.mainMenuPlayerController = PreviewPlayer();
			menu.newCharacterMenu = new GameObject("newCharacterMenu");
			menu.newCharacterMenu.transform.SetParent(go.transform);
			var creationObject = new GameObject("CharacterCreation");
			creationObject.transform.SetParent(menu.newCharacterMenu.transform);
			creationObject.SetActive(false);
			var creation = menu.characterCreation = creationObject.AddComponent<CharacterCreation>();
			// The creator draws on the preview player's animation layers and gets ten tab buttons.
			// Every race gets a description and a sprite entry before Wire fills the remaining
			// fields.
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
			// Depth 0: the preview's own empty fields get objects, but the components made for
			// them are not wired further.
			Wire(menu.createCharacterAnimationLayers, 0);
			previewObject.SetActive(true);
			menu.loadCharacterMenu = new GameObject("loadCharacterMenu");
			menu.loadCharacterMenu.transform.SetParent(go.transform);
			var saves = Build<LoadCharacterMenu>(menu.loadCharacterMenu, 1);
			var box = (GameObject)typeof(LoadCharacterMenu).GetField("_confirmationBox", Fields).GetValue(saves);
			// The confirmation box gets a text child, so the delete prompt written there can be
			// found among the menu's TextMeshProUGUI components.
			new GameObject("Question").AddComponent<TextMeshProUGUI>().transform.SetParent(box.transform);
			// This comes last, so the screens and player set above count as filled and only the
			// menu's remaining fields get new objects.
			Wire(menu, 2);
			go.SetActive(true);
			return (menu, creation);
		}

		/// <summary>
		/// What the "Player" scene holds when it loads: the managers the world setup runs through,
		/// the bulletin board's quest lists, the network game manager and the scene's player.
		/// </summary>
		static void PlayerScene(Scene scene, LoadSceneMode mode)
		{
			// A sceneLoaded handler; every other scene passes through untouched.
			if (scene.name != "Player") return;
			new GameObject("GameManager").AddComponent<GameManager>();
			new GameObject("SceneSettings").AddComponent<SceneSettingsManager>();
			new GameObject("WorldController").AddComponent<WorldController>();
			new GameObject("FoliageManager").AddComponent<FoliageManager>();
			new GameObject("MailManager").AddComponent<MailManager>();
			new GameObject("PrefabList").AddComponent<Prefabs>();
			new GameObject("ClothingLoader").AddComponent<ClothingLoader>();
			// The clock (its lights and HUD take no part here).
			new GameObject("GlobalLight").AddComponent<Light>();
			// The day cycle is wired one level deep and then disabled, so it stays in the scene
			// without running its update.
			Build<DayCycle>(new GameObject("DayCycle"), 0).enabled = false;
			var npcs = new GameObject("NPCManager");
			npcs.SetActive(false);
			// The NPC manager gets an empty prefab list while its object is inactive, so it starts
			// with a list rather than none.
			typeof(NPCManager).GetField("_npcPrefabs", Fields).SetValue(npcs.AddComponent<NPCManager>(), new System.Collections.Generic.List<NPCAI>());
			npcs.SetActive(true);
			var board = new GameObject("BulletinBoard");
			board.SetActive(false);
			var boardManager = board.AddComponent<BulletinBoardManager>();
			// Each of the four named lists gets three bare quests, named after the list with 1 to
			// 3 appended, with empty progress requirement lists.
			foreach (string list in new[] { "sunHavenBulletinBoardQuests", "withergateBulletinBoardQuests", "nelvariBulletinBoardQuests", "barracksCommissionQuests" })
				typeof(BulletinBoardManager).GetField(list, Fields).SetValue(boardManager, Enumerable.Range(1, 3).Select(i =>
				{
					var quest = ScriptableObject.CreateInstance<QuestAsset>();
					quest.name = list + i;
					quest.characterProgressRequirements = new System.Collections.Generic.List<Progress>();
					quest.worldProgressRequirements = new System.Collections.Generic.List<Progress>();
					return quest;
				}).ToList());
			board.SetActive(true);
			// The player is built with a quest list child added through the callback.
			WorldTest.BuildPlayer(player =>
			{
				var quests = new GameObject("Quests");
				quests.transform.SetParent(player.transform);
				Build<QuestList>(quests, 0);
			});
			new GameObject("NetworkGameManager").AddComponent<NetworkGameManager>();
		}

		public override void Dispose()
		{
			// The tests that start a game subscribe PlayerScene themselves. Removing it here keeps
			// it from firing in a later test, and is harmless if it was never added.
			SceneManager.sceneLoaded -= PlayerScene;
			base.Dispose();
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
			// Every MeshGenerator or AnimationIndex field of the layers gets its own child object.
			// _useItem and _player are set by hand, and Player is added only once the layers are
			// complete.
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

		// create a character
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
			// A fresh character defaults to male and human, with the first style of each clothing
			// layer and no profession experience.
			Assert.True(ann.male);
			Assert.Equal((byte)Race.Human, ann.race);
			foreach (ClothingLayer layer in CharacterClothingStyles.OrderedIDs.Keys)
				Assert.Equal(CharacterClothingStyles.OrderedIDs[layer][0], ann.StyleData[(byte)layer]);
			Assert.All(ann.Professions.Values, p => Assert.Equal(0, p.experience));
			Assert.True(menu.confirmCharacterButton.interactable);

			creation.SetRace("Naga");
			var tabs = (System.Collections.Generic.List<UnityEngine.UI.Button>)typeof(CharacterCreation).GetField("layerButtons", Fields).GetValue(creation);
			// Only tabs 6 to 9 are checked: after choosing a naga, only the last of them is shown.
			Assert.Equal(new[] { false, false, false, true }, tabs.Skip(6).Select(t => t.gameObject.activeSelf));

			// An emptied name must disable confirming and show the reminder text.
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
			// Confirming writes Ann.save. The new save starts with 800 coins and item 10100 in
			// slot 1.
			Assert.Equal(10100, save.characterData.Items[1].Item.ID());
			AssertNoExceptions();
		}

		[Fact]
		public void RandomClothingCanDrawEveryStyleOfALayer()
		{
			var (menu, creation) = MainMenu();
			StandIn.Step();
			menu.NewCharacterMenu();
			creation.GenerateNewCharacter();
			var hairs = new System.Collections.Generic.HashSet<string>();
			// Forty draws must cover every hair style in OrderedIDs and produce no other value, as
			// the set comparison requires.
			for (int i = 0; i < 40; i++)
			{
				creation.RandomClothing();
				hairs.Add(creation.CurrentCharacter.StyleData[(byte)ClothingLayer.Hair]);
			}
			Assert.Equal(CharacterClothingStyles.OrderedIDs[ClothingLayer.Hair].ToHashSet(), hairs);
			AssertNoExceptions();
		}

		[Fact]
		public void ASecondCharacterOfTheSameNameIsSavedUnderTheNextIndexWithTheSameStrippedName()
		{
			var (menu, creation) = MainMenu();
			StandIn.Step();
			// A client picks its character first: Confirm saves it and goes on to the connect screen.
			menu.Connect();
			menu.SetMultiplayer();
			for (int i = 0; i < 2; i++)
			{
				menu.NewCharacterMenu();
				creation.GenerateNewCharacter();
				// Both characters are named <Ann>. The second must get index 1, and both files
				// must be named after the bare Ann, as Ann.save and Ann1.save.
				creation.nameInputField.text = "<Ann>";
				creation.SetCharacterName();
				StandIn.Step();
				menu.confirmCharacterButton.onClick.Invoke();
			}
			Assert.Equal(1, GameSave.Instance.CurrentSave.characterData.characterIndex);
			Assert.True(menu.connectMenu.activeSelf);
			// The game later saves the character under the name its index gives.
			GameSave.Instance.WriteCharacterToFile();
			Assert.Equal(new[] { "Ann.save", "Ann1.save" }, Directory.GetFiles(Path.Combine(DataPath, "Saves")).Select(Path.GetFileName).OrderBy(f => f));
			AssertNoExceptions();
		}

		/// <summary>The main menu with a character "Ann" made earlier, its save shown on the load screen.</summary>
		static (MainMenuController menu, SavePanel panel, CharacterData ann) LoadScreenWithAnn()
		{
			var (menu, _) = MainMenu();
			StandIn.Step();
			var ann = new CharacterData { characterName = "Ann" };
			foreach (ClothingLayer layer in Enum.GetValues(typeof(ClothingLayer)))
				ann.StyleData[(byte)layer] = CharacterClothingStyles.OrderedIDs[layer][0];
			GameSave.Instance.AddNewCharacter(ann);
			menu.SetSinglePlayer();
			menu.LoadCharacterMenu();
			StandIn.Step();
			// Only the panel whose grandparent is the load screen counts, and Single requires
			// exactly one such panel.
			var panel = UnityEngine.Object.FindObjectsOfType<SavePanel>().Single(p => p.transform.parent != null && p.transform.parent.parent == menu.loadCharacterMenu.transform);
			return (menu, panel, ann);
		}

		// choose, load or delete a character and start the game
		[Fact]
		public void ChosenSaveStartsTheGameInTheTrainWithTheWorldSetUp()
		{
			var (menu, panel, ann) = LoadScreenWithAnn();
			// The panel shows the new save's name, 800 coins, day 1 and no wishes.
			Assert.Equal(new[] { "Ann", "800 Coins", "Day 1", "0 Wishes" }, new[] { panel.playerNameText.text, panel.coinText.text, panel.dayYearText.text, panel.wishCountText.text });
			// These flags are set before the game starts; the assert below expects the start to
			// have cleared the first one.
			foreach (string flag in new[] { "BarracksIntroCutscene1", "BarracksIntroCutscene2", "BarracksIntroCutscene3" })
				GameSave.Instance.SetProgressBoolCharacter(flag, true);

			SceneManager.sceneLoaded += PlayerScene;
			panel.selectButton.onClick.Invoke();
			Assert.True(StandIn.RunUntil(() => ScenePortalManager.Instance.FinishedLoadingInitialScenes && !GameManager.SceneTransitioning, 20f));
			Assert.Equal("TrainInterior", SceneManager.GetSceneAt(1).name);
			// The player must stand at this spot in the train, wearing Ann's styles, with the
			// opening progress flags and first task recorded.
			Assert.Equal(new Vector2(76.83334f, 62.52002f), (Vector2)Player.Instance.transform.position);
			Assert.Equal(ann.StyleData.Values, Player.Instance.AnimationLayers.styleData);
			Assert.True(GameSave.Instance.GetProgressBoolCharacter("LuciaCutscene1"));
			Assert.True(GameSave.Instance.GetProgressBoolCharacter("Slept"));
			Assert.False(GameSave.Instance.GetProgressBoolCharacter("BarracksIntroCutscene1"));
			Assert.True(GameSave.Instance.GetProgressBoolWorld("setupworld"));
			Assert.Equal("PracticeApplesQuest", GameSave.Instance.GetProgressStringCharacter("SunHavenTask1"));
			// The screen fades in over 100 fixed steps (2 s).
			StandIn.RunFrames(100);
			Assert.True(ScenePortalManager.Instance.screenFade.color.a > 0f);
			Assert.True(StandIn.RunUntil(() => ScenePortalManager.Instance.screenFade.color.a == 0f, 0.5f));
			AssertNoExceptions();
		}

		[Fact]
		public void DeletingASaveRemovesItsFileAndItsPanel()
		{
			var (menu, _, _) = LoadScreenWithAnn();
			GameSave.Instance.AddNewCharacter(new CharacterData { characterName = "<Bo#b>" });
			menu.HomeMenu();
			menu.LoadCharacterMenu();
			StandIn.Step();
			var load = menu.loadCharacterMenu.GetComponent<LoadCharacterMenu>();
			// Both panels are deleted through their buttons and the confirm call. Each prompt must
			// quote the name as given, <Bo#b> included, before the list, the panels and the save
			// files are checked empty.
			SavePanel Panel(string name) => menu.loadCharacterMenu.GetComponentsInChildren<SavePanel>().Single(p => p.playerNameText.text == name);
			foreach (string name in new[] { "<Bo#b>", "Ann" })
			{
				Panel(name).deleteButton.onClick.Invoke();
				Assert.Contains("Are you sure you want to delete " + name + "?", menu.loadCharacterMenu.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
				load.ConfirmDeleteCharacter();
				StandIn.Step();
			}
			Assert.Empty(GameSave.Instance.Saves);
			Assert.DoesNotContain(menu.loadCharacterMenu.GetComponentsInChildren<SavePanel>(), p => p.transform.parent.name == "_characterSelectPanel");
			Assert.Empty(Directory.GetFiles(Path.Combine(DataPath, "Saves")));
			AssertNoExceptions();
		}

		[Fact]
		public void AClientThatGetsNoWorldGivesUpOnceAndReturnsToTheFirstScene()
		{
			var (menu, _, _) = LoadScreenWithAnn();
			menu.Connect();
			menu.SetMultiplayer();
			SceneManager.sceneLoaded += PlayerScene;
			menu.PlayGame(0);
			// 60 × 14 = 840 steps; at the 100-steps-per-2-s rate given above, that is about 16.8
			// s. The log must hold exactly one exit line, with the first scene active and the
			// screen unfaded.
			StandIn.RunFrames(60 * 14);
			Assert.Single(Log, line => line == "Exiting connection screen");
			Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal(0f, ScenePortalManager.Instance.screenFade.color.a);
			AssertNoExceptions();
		}

		// quit to the main menu
		[Fact]
		public void ExitSavesUnloadsTheWorldAndReturnsToTheFirstScene()
		{
			var (_, panel, _) = LoadScreenWithAnn();
			SceneManager.sceneLoaded += PlayerScene;
			panel.selectButton.onClick.Invoke();
			Assert.True(StandIn.RunUntil(() => ScenePortalManager.Instance.FinishedLoadingInitialScenes && !GameManager.SceneTransitioning, 20f));
			// An object kept across loads, changed coins, a house number and three session
			// handlers set up state that leaving must undo.
			var stray = new GameObject("Pickup left in the shared scene");
			UnityEngine.Object.DontDestroyOnLoad(stray);
			GameSave.Instance.CurrentWorld.coins = 950;
			ScenePortalSpot.playerHouseNumber = 2;
			// the handlers a network world registers for the session
			GameSave.onSetProgressIntWorldFromRPC += (key, value) => { };
			GameSave.onAddOrbs += (id, amount) => { };
			GameSave.onAddTickets += (id, amount) => { };

			UIHandler.ExitGameImmediate();
			Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0, 5f));
			StandIn.Step();
			// After the return to the first scene, the stray object and the player must be gone
			// while the shared manager and save remain. The number and handlers must be back to
			// empty, and the 950 coins must be in the file read back below.
			Assert.True(stray == null);
			Assert.True(Player.Instance == null);
			Assert.True(SharedManager.Instance != null && GameSave.Instance != null);
			Assert.Equal(1, SceneManager.sceneCount);
			Assert.Equal(0, ScenePortalSpot.playerHouseNumber);
			Assert.Null(ScenePortalManager.onLoadedWorld);
			Assert.Equal(new System.Delegate[] { null, null, null }, new System.Delegate[] { GameSave.onSetProgressIntWorldFromRPC, GameSave.onAddOrbs, GameSave.onAddTickets });
			Assert.False(ScenePortalManager.Instance.FinishedLoadingGame);
			GameSave.Instance.LoadAllCharacters();
			Assert.Equal(950, GameSave.Instance.Saves.Single().worldData.coins);
			AssertNoExceptions();
		}

		// settings, key binds and the cheat console
		[Fact]
		public void SettingsScreenRebindsAKeyAndUnlocksCheatsWithThePassword()
		{
			Settings.LoadSettings();
			var console = new GameObject("Console").AddComponent<QFSW.QC.QuantumConsole>();
			var settings = Build<PlayerSettings>();
			StandIn.Step();
			// Building the settings screen must leave a settings file, with Jump on Space by
			// default.
			Assert.True(File.Exists(Path.Combine(DataPath, "settings.save")));
			Assert.Equal(KeyCode.Space, Settings.UserSettings.GetKeyBind(Button.Jump).keyCode);

			settings.SetZoomLevel(0.3f);
			var zoomText = (TextMeshProUGUI)typeof(PlayerSettings).GetField("zoomTMP", Fields).GetValue(settings);
			var zoomSlider = (UnityEngine.UI.Slider)typeof(PlayerSettings).GetField("zoomSlider", Fields).GetValue(settings);
			// A zoom of 0.3 must read as 3x on the label and 0.5 on the slider.
			Assert.Equal("3x", zoomText.text);
			Assert.Equal(0.5f, zoomSlider.value);

			settings.OpenKeybindsPanel();
			StandIn.Step();
			var row = UnityEngine.Object.FindObjectsOfType<Keybind>().Where(k => k.transform.parent.name == "keyBindsParent").Single(k => k.keybindTMP.text.StartsWith("Spell 1"));
			Assert.Equal("Spell 1: Q", row.keybindTMP.text);
			// While a rebind waits for a key, player input is off. Pressing T sets the key and
			// turns input back on.
			row.rebindButton.onClick.Invoke();
			Assert.False(PlayerInput.AllowInput);
			StandIn.SetKey(KeyCode.T, true);
			StandIn.Step();
			StandIn.SetKey(KeyCode.T, false);
			Assert.Equal("Spell1: T", row.keybindTMP.text);
			Assert.True(PlayerInput.AllowInput);
			// Reloading reads the file, so T must have been saved.
			Settings.LoadSettings();
			Assert.Equal(KeyCode.T, Settings.UserSettings.GetKeyBind(Button.Spell1).keyCode);
			// The defaults a fresh settings file starts from are left as they were.
			Assert.Equal(KeyCode.Q, new UserSettings().GetKeyBind(Button.Spell1).keyCode);

			// A wrong password leaves cheats off. The right one turns them on and lets the console
			// generate commands.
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
