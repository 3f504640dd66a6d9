/*
 * Runs a host and a joiner in one process over the Forge networking library and checks that the
 * lobby, the clock, player position, sleep, chat, world flags, coins, enemies and pickups reach
 * the other peer. Test objects are made inactive, their inspector references are filled by
 * reflection in Wire, and then they are activated, so each component wakes with its references
 * already set. Templates sit under an inactive Prefabs root, ManagerPrefab puts them into a
 * NetworkManager, and Session or Join starts the host first and then the client through
 * MultiplayerMenu. Each test advances the game with StandIn.RunFrames and ends with
 * AssertNoExceptions, and Dispose disconnects every manager and resets the static GameManager
 * flags.
 */
using System;
using System.Linq;
using System.Reflection;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using QFSW.QC;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class MultiplayerTests : GameTest
	{
		/// <summary>
		/// Inactive root for templates: its children are inactive in the hierarchy, so they never
		/// wake and only their clones run.
		/// </summary>
		readonly GameObject prefabs;

		public MultiplayerTests()
		{
			prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			// Static flags set before any component in a test wakes, so every object starts in
			// hosted multiplayer with no scene transition pending.
			GameManager.Multiplayer = true;
			GameManager.Host = true;
			GameManager.SceneTransitioning = false;
		}

		public override void Dispose()
		{
			// Every manager is disconnected, the host's and the client's alike, so no session
			// carries over into the next test.
			foreach (var manager in UnityEngine.Object.FindObjectsOfType<NetworkManager>())
				manager.Disconnect();
			GameManager.Multiplayer = false;
			GameManager.SceneTransitioning = false;
			base.Dispose();
		}

		/// <summary>Fills the inspector references a scene sets: engine objects, and the game's components named.</summary>
		internal static T Wire<T>(T target, params Type[] gameTypes) where T : Component
		{
			// Walks from the runtime type up the base classes and stops at MonoBehaviour, so
			// Unity's own fields are never touched. DeclaredOnly reads each level's fields exactly
			// once.
			for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Skips a field that already holds a live Unity object; the `&& o` uses
					// Unity's bool conversion, so a destroyed object counts as unset. Also skips
					// private fields without SerializeField, which the inspector would not fill.
					if (f.GetValue(target) is UnityEngine.Object o && o || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					Type ft = f.FieldType;
					// Each unset field gets its own child named after the field, which is kept
					// only if something is put on it.
					var child = new GameObject(f.Name);
					child.transform.SetParent(target.transform);
					// GameObject fields take the child itself. Concrete UnityEngine or TMPro
					// components are added bare, and game types listed in gameTypes are added and
					// then wired in turn. Any other field stays null and its child is destroyed.
					if (ft == typeof(GameObject)) f.SetValue(target, child);
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ((ft.Namespace ?? "").StartsWith("UnityEngine") || ft.Namespace == "TMPro"))
						f.SetValue(target, Add(child, ft));
					else if (gameTypes.Contains(ft))
						f.SetValue(target, Wire(Add(child, ft), gameTypes));
					else UnityEngine.Object.Destroy(child);
				}
			return target;
		}

		/// <summary>
		/// Calls the generic AddComponent&lt;T&gt;() by reflection, because the type is only known
		/// at run time. Asking for an empty parameter list selects the generic overload and not
		/// AddComponent(Type).
		/// </summary>
		static Component Add(GameObject go, Type type) => (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);

		/// <summary>A scene object whose references are set before it wakes.</summary>
		static GameObject Inactive(string name)
		{
			var go = new GameObject(name);
			// Inactive, so Awake waits until Active turns it on after the test has set its fields.
			go.SetActive(false);
			return go;
		}

		static T Active<T>(T component) where T : Component
		{
			component.gameObject.SetActive(true);
			return component;
		}

		GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			// Parented under the inactive root, so the template stays dormant until it is
			// instantiated.
			go.transform.SetParent(prefabs.transform);
			return go;
		}

		/// <summary>A host and a joiner through the library's menu, each with its network manager.</summary>
		static (NetworkManager host, NetworkManager client) Session(GameObject managerPrefab)
		{
			var hostMenu = new GameObject("HostMenu").AddComponent<MultiplayerMenu>();
			hostMenu.networkManager = managerPrefab;
			// NetworkManager.Instance is read right after hosting and before joining, while the
			// host's manager is still the only one.
			hostMenu.HostServer();
			NetworkManager host = NetworkManager.Instance;
			var joinMenu = new GameObject("JoinMenu").AddComponent<MultiplayerMenu>();
			joinMenu.networkManager = managerPrefab;
			joinMenu.Connect();
			// The client is the one manager that is not the host's; Single throws unless exactly
			// one other exists.
			return (host, UnityEngine.Object.FindObjectsOfType<NetworkManager>().Single(m => m != host));
		}

		/// <summary>The network manager prefab with the prefabs it spawns: the player (graphics, player, network player) and the world.</summary>
		NetworkManager ManagerPrefab()
		{
			var playerPrefab = Prefab("Player");
			new GameObject("Graphics").transform.SetParent(playerPrefab.transform);
			// Player and NetworkPlayer share the template, with a Graphics child beside them.
			playerPrefab.AddComponent<Player>();
			playerPrefab.AddComponent<NetworkPlayer>();
			var worldPrefab = Prefab("World");
			// The world template uses ObservedWorld, so the tests can read which RPCs each peer's
			// copy received.
			worldPrefab.AddComponent<ObservedWorld>();
			var prefabsOf = Prefab("NetworkManager").AddComponent<NetworkManager>();
			// prefabsOf is itself a template under the Prefabs root; Session instantiates it
			// through MultiplayerMenu for each peer.
			prefabsOf.PlayerNetworkObject = new[] { playerPrefab };
			prefabsOf.WorldNetworkObject = new[] { worldPrefab };
			return prefabsOf;
		}

		/// <summary>The game's world sync, noting the progress and coin RPCs that reach this peer's copy.</summary>
		class ObservedWorld : NetworkWorld
		{
			System.Collections.Generic.List<string> received; // made per copy: a clone would share the prefab's list
			/// <summary>
			/// Created on first read, so each copy builds its own list.
			/// </summary>
			public System.Collections.Generic.List<string> Received => received ??= new();
			/// <summary>
			/// RpcArgs keeps its values in the private "args" field, which is read here by
			/// reflection.
			/// </summary>
			static readonly FieldInfo values = typeof(RpcArgs).GetField("args", BindingFlags.NonPublic | BindingFlags.Instance);
			/// <summary>
			/// Records a call as its name plus its joined arguments, for example "AddCoins(7, 50)"
			/// for player 7 and 50 coins.
			/// </summary>
			void Note(string rpc, RpcArgs args) => Received.Add(rpc + "(" + string.Join(", ", (object[])values.GetValue(args)) + ")");
			/// <summary>
			/// Notes the RPC and then passes it to the base, so the world still acts on it.
			/// </summary>
			public override void SetProgressBoolWorld(RpcArgs args) { Note("SetProgressBoolWorld", args); base.SetProgressBoolWorld(args); }
			public override void AddCoins(RpcArgs args) { Note("AddCoins", args); base.AddCoins(args); }
		}

		/// <summary>A host and a joiner in session with the game's network manager, and the joiner's player spawned at (48, 68).</summary>
		static (NetworkManager host, NetworkManager client, NetworkPlayer joiner) Join(NetworkManager managerPrefab)
		{
			var (host, client) = Session(managerPrefab.gameObject);
			// Added only after the session exists.
			new GameObject("NetworkGameManager").AddComponent<NetworkGameManager>();
			StandIn.RunFrames(2);
			// The client spawns its player at index 0 and position (48, 68); the frames before and
			// after let the network updates run so the host sees the spawn.
			var joiner = (NetworkPlayer)client.InstantiatePlayer(0, new Vector3(48, 68));
			StandIn.RunFrames(5);
			return (host, client, joiner);
		}

		static GameSave NewSave()
		{
			var save = new GameObject("GameSave").AddComponent<GameSave>();
			// The chat test expects lines prefixed "Ann: ", taken from this name.
			var character = new CharacterData { characterName = "Ann" };
			foreach (ClothingLayer layer in Enum.GetValues(typeof(ClothingLayer)))
				character.StyleData[(byte)layer] = null;
			save.AddNewCharacter(character);
			return save;
		}

		// host, join and the lobby; hand the world to a joiner
		[Fact]
		public void HostAndJoinerSeeBothPanelsAndReadyUpStartsTheGameOnce()
		{
			var save = NewSave();
			new GameObject("Styles").AddComponent<CharacterClothingStyles>();
			// Wired while inactive and then activated, like each scene object below.
			Active(Wire(Inactive("ScenePortalManager").AddComponent<ScenePortalManager>()));
			var panelPrefab = Prefab("PlayerInfoPanel");
			// The panel template gets its menu animation layers and AnimationIndex built as wired
			// children.
			Wire(panelPrefab.AddComponent<PlayerInfoPanel>(), typeof(PlayerAnimationLayersMainMenu), typeof(AnimationIndex));
			var managerPrefab = Prefab("NetworkManager");
			// The manager template spawns only player info panels here.
			managerPrefab.AddComponent<NetworkManager>().PlayerInfoPanelNetworkObject = new[] { panelPrefab };
			var nativeMenu = new GameObject("NativeMenu").AddComponent<MultiplayerMenu>();
			nativeMenu.networkManager = managerPrefab;
			var menu = Inactive("MainMenu").AddComponent<MainMenuController>();
			menu.nativeMenu = nativeMenu;
			menu.mainMenuPlayerController = new GameObject("MenuPlayer").AddComponent<Player>();
			// Wiring also builds the settings and keybind components the menu refers to.
			Wire(menu, typeof(PlayerAnimationLayersMainMenu), typeof(AnimationIndex), typeof(PlayerSettings), typeof(Keybind));
			Active(menu);
			StandIn.RunFrames(2);

			menu.Host();
			// Hosting and selecting a character makes the host's manager the current
			// NetworkManager.Instance.
			menu.SelectCharacter();
			NetworkManager host = NetworkManager.Instance;
			Assert.True(host.IsServer);
			var joinMenu = new GameObject("JoinMenu").AddComponent<MultiplayerMenu>();
			joinMenu.networkManager = managerPrefab;
			joinMenu.Connect();
			NetworkManager client = UnityEngine.Object.FindObjectsOfType<NetworkManager>().Single(m => m != host);
			Assert.True(client.Networker.IsConnected);

			// Each peer spawns its own panel; after three frames both networkers know both
			// objects, so each count is 2.
			host.InstantiatePlayerInfoPanel();
			client.InstantiatePlayerInfoPanel();
			StandIn.RunFrames(3);
			Assert.Equal(2, host.Networker.NetworkObjects.Count);
			Assert.Equal(2, client.Networker.NetworkObjects.Count);

			var lobby = new GameObject("Lobby").AddComponent<Lobby>();
			var panels = UnityEngine.Object.FindObjectsOfType<PlayerInfoPanel>();
			// Only the host's copies are moved under the Lobby.
			foreach (var panel in panels.Where(p => p.networkObject.Networker == host.Networker))
				panel.transform.SetParent(lobby.transform);
			StandIn.RunFrames(3);
			// The menu's player still exists before anyone is ready.
			Assert.True(menu.mainMenuPlayerController);

			// Each peer readies the one panel it owns; once both are ready, the menu player is
			// destroyed, a scene transition begins and LuciaCutscene1 is set on the save.
			foreach (var panel in panels.Where(p => p.networkObject.IsOwner))
				panel.ChangeReady();
			StandIn.RunFrames(3);
			Assert.False(menu.mainMenuPlayerController);
			Assert.True(GameManager.SceneTransitioning);
			Assert.True(save.GetProgressBoolCharacter("LuciaCutscene1"));
			AssertNoExceptions();
		}
	
		// keep players and the world in sync; chat; the sleep count
		[Fact]
		public void ClockPositionSleepAndChatReachTheOtherPeer()
		{
			var save = NewSave();
			// Day 5 at 14:30 in the save must show up on the client's world object as (5, 14, 30).
			save.CurrentSave.worldData.time = new DateTime(1, 2, 5, 14, 30, 0, DateTimeKind.Utc);
			new GameObject("Console").AddComponent<QuantumConsole>();
			Active(Wire(Inactive("DayCycle").AddComponent<DayCycle>()));
			var sleepCount = Active(Wire(Inactive("SleepCount").AddComponent<PlayerSleepCount>()));
			// Wired before Join, so the day cycle and the sleep count exist when the players
			// spawn.
			var (host, client, joiner) = Join(ManagerPrefab());

			var clientWorld = UnityEngine.Object.FindObjectsOfType<NetworkWorld>().Single(w => w.networkObject.Networker == client.Networker);
			Assert.Equal((5, 14, 30), (clientWorld.networkObject.day, clientWorld.networkObject.hour, clientWorld.networkObject.minute));
			// Both players are registered with the one shared NetworkGameManager.
			Assert.Equal(2, NetworkGameManager.Instance.networkPlayers.Count);

			joiner.transform.position = new Vector3(60, 70);
			joiner.Player.Sleeping = true;
			StandIn.RunFrames(5);
			// The host's copy is looked up by the joiner's NetworkId; NotSame confirms it is a
			// separate object and not the joiner itself.
			var joinerOnHost = NetworkGameManager.Instance.networkPlayers[joiner.networkObject.NetworkId];
			Assert.NotSame(joiner, joinerOnHost);
			Assert.Equal(new Vector3(60, 70), joinerOnHost.transform.position);
			// One of the two players is asleep, hence "1/2".
			Assert.Equal("Players Sleeping: 1/2", sleepCount.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

			joiner.SendChatMessage("hi");
			StandIn.RunFrames(3);
			// Both peers log the message, so the line appears twice in the shared log.
			Assert.Equal(2, Log.Count(line => line == "Ann: hi"));

			// A world flag and coins set on the host reach the client. Both peers share this
			// process's one GameSave and its static events, so the shared total also takes the client's
			// copy of the change and the echo that the client's world sends back (which its own process,
			// where only its world listens, would not): the client is read on what its world receives.
			save.CurrentSave.worldData.coins = 800;
			// A FloatingTextManager is wired before the coin change, with FloatingText built as a
			// wired child.
			Active(Wire(Inactive("FloatingText").AddComponent<FloatingTextManager>(), typeof(FloatingText)));
			// The host's own player is the one on the host's networker that it owns.
			var hosting = UnityEngine.Object.FindObjectsOfType<NetworkPlayer>().Single(p => p.networkObject.Networker == host.Networker && p.networkObject.IsOwner);
			save.SetProgressBoolWorld("BridgeRepaired", true);
			save.AddCoins(hosting.networkObject.NetworkId, 50, true, false); // Player.AddMoney's call, without its sound
			// 800 set above plus the 50 added gives 850.
			Assert.Equal(850, save.CurrentWorld.coins);
			StandIn.RunFrames(3);
			// The client's world must have received the flag first and then the coins, with these
			// exact arguments.
			Assert.Equal(new[] { "SetProgressBoolWorld(BridgeRepaired, True)", "AddCoins(" + hosting.networkObject.NetworkId + ", 50)" }, ((ObservedWorld)clientWorld).Received);
			AssertNoExceptions();
		}

		/// <summary>The managers a play scene holds for enemies and pickups, and a loaded area scene.</summary>
		static void PlayScene()
		{
			// Registers Persistent and Town as build scenes so Town can be loaded additively.
			StandIn.SetBuildScenes("Persistent", "Town");
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Town", UnityEngine.SceneManagement.LoadSceneMode.Additive);
			StandIn.RunFrames(3);
			var settings = Inactive("PlaySettings").AddComponent<PlaySettingsManager>();
			// The private _playSettings is replaced with settings that spawn fish and enemies.
			typeof(PlaySettingsManager).GetField("_playSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, new PlaySettings { spawnFish = true, spawnEnemies = true });
			Active(settings);
			var scenes = new GameObject("SceneSettings").AddComponent<SceneSettingsManager>();
			// Town is mapped to index 1 both ways, name to index and index to settings.
			scenes.sceneIndexDictionary["Town"] = 1;
			scenes.sceneDictionary[1] = new SceneSettings { sceneName = "Town" };
			Active(Wire(Inactive("Prefabs").AddComponent<Prefabs>()));
			Active(Wire(Inactive("Particles").AddComponent<ParticleManager>()));
			Active(Wire(Inactive("Audio").AddComponent<AudioManager>()));
			var floating = Active(Wire(Inactive("FloatingText").AddComponent<FloatingTextManager>(), typeof(FloatingText)));
			var colors = (System.Collections.Generic.Dictionary<DamageType, Color>)typeof(FloatingTextManager).GetField("_damageColors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(floating);
			// The enemy test deals DamageType.Player damage, so that type is given a color in the
			// private _damageColors table.
			colors[DamageType.Player] = Color.white;
		}

		// networked enemies, fish and pickups
		[Fact]
		public void SpawnedEnemyExistsOnBothPeersTakesHitsAndPassesOwnershipWhenItsOwnerLeaves()
		{
			NewSave();
			PlayScene();
			var portals = Active(Wire(Inactive("ScenePortalManager").AddComponent<ScenePortalManager>()));
			var enemyPrefab = Prefab("Slime");
			new GameObject("Graphics").transform.SetParent(enemyPrefab.transform);
			enemyPrefab.AddComponent<Rigidbody2D>();
			var canvas = new GameObject("Canvas");
			canvas.transform.SetParent(enemyPrefab.transform);
			// Wiring makes the health slider as a child of the EnemyCanvas; it is moved under the
			// Canvas object.
			Wire(canvas.AddComponent<EnemyCanvas>()).healthSlider.transform.SetParent(canvas.transform);
			var slime = enemyPrefab.AddComponent<EnemyAI>();
			slime.enemyName = "Slime";
			// despawnOffScene lives on the AI base class, so the field is looked up there.
			typeof(AI).GetField("despawnOffScene", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(slime, true);
			enemyPrefab.AddComponent<NetworkEnemy>();
			var prefabsOf = ManagerPrefab();
			prefabsOf.EnemyNetworkObject = new[] { enemyPrefab };
			// Both peers share this process and so one EnemyManager: it wakes before the network
			// exists, so it does not register (and dedupe) the other peer's copy as its own.
			var enemies = Inactive("EnemyManager").AddComponent<EnemyManager>();
			// The manager's private enemy list holds the Slime template, which SpawnEnemyOnServer
			// finds by enemyName.
			typeof(EnemyManager).GetField("enemies", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(enemies, new System.Collections.Generic.List<EnemyAI> { slime });
			Active(enemies);
			Join(prefabsOf);

			// Spawned by the host with ID 101; the client's copy must carry the same ID.
			EnemyAI onHost = EnemyManager.Instance.SpawnEnemyOnServer("Slime", new Vector3(10, 10), 101);
			StandIn.RunFrames(5);
			var copies = UnityEngine.Object.FindObjectsOfType<NetworkEnemy>();
			Assert.Equal(2, copies.Length);
			EnemyAI onClient = copies.Select(c => c.GetComponent<EnemyAI>()).Single(e => e != onHost);
			Assert.Equal(101, onClient.ID);

			// 12 damage on the client's copy must show on the host's health slider within 30
			// frames.
			onClient.ReceiveDamage(new DamageInfo { damage = 12, damageType = DamageType.Player, level = 1 });
			StandIn.RunFrames(30);
			Assert.Equal(0.88f, onHost.GetComponentInChildren<UnityEngine.UI.Slider>().value, 2);

			// Unloading the area hands the enemy from the host to the client.
			portals.UnloadScene();
			StandIn.RunFrames(5);
			Assert.False(onHost.IsOwner);
			Assert.True(onClient.IsOwner);
			AssertNoExceptions();
		}

		// networked enemies, fish and pickups (a dropped pickup goes to the first peer that asks)
		[Fact]
		public void DroppedPickupGoesToThePeerThatAskedFirst()
		{
			NewSave();
			PlayScene();
			// GameManager and ScenePortalManager are wired like the other scene objects.
			Active(Wire(Inactive("GameManager").AddComponent<GameManager>()));
			Active(Wire(Inactive("ScenePortalManager").AddComponent<ScenePortalManager>()));
			var pickupPrefab = Prefab("Pickup");
			Wire(pickupPrefab.AddComponent<Pickup>());
			pickupPrefab.AddComponent<Rigidbody2D>();
			// The pickup's collider is a trigger, so a player can touch it without pushing it.
			pickupPrefab.AddComponent<BoxCollider2D>().isTrigger = true;
			var prefabsOf = ManagerPrefab();
			prefabsOf.PickupNetworkObject = new[] { pickupPrefab };
			var (host, client, joiner) = Join(prefabsOf);
			var hosting = UnityEngine.Object.FindObjectsOfType<NetworkPlayer>().Single(p => p.networkObject.Networker == host.Networker && p.networkObject.IsOwner);
			// The host's player is put at the origin, away from the pickup at (20, 20).
			hosting.transform.position = new Vector3(0, 0);

			// Spawns a pickup of item 3000 at (20, 20); after five frames each peer holds a copy.
			Pickup.Spawn(new Vector3(20, 20), 3000);
			StandIn.RunFrames(5);
			var copies = UnityEngine.Object.FindObjectsOfType<Pickup>();
			Assert.Equal(2, copies.Length);
			// What Pickup.RequestGoToPlayer sends when a peer's player touches it: the joiner's request reaches the host first.
			foreach (var (asker, by) in new[] { (client, joiner), (host, hosting) })
			{
				// RPC 7 goes to the server with the asking player's NetworkId; one frame between
				// the two keeps the joiner's request first.
				copies.Single(c => c.networkObject.Networker == asker.Networker).networkObject.SendRpc(7, BeardedManStudios.Forge.Networking.Receivers.Server, by.networkObject.NetworkId);
				StandIn.RunFrames(1);
			}
			StandIn.RunFrames(20);
			foreach (Pickup copy in copies)
				Assert.True(Vector2.Distance(copy.transform.position, joiner.transform.position) < Vector2.Distance(new Vector2(20, 20), joiner.transform.position) - 1);
			StandIn.RunFrames(60);
			// After 60 more frames the pickup is gone on both peers.
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<Pickup>());
			AssertNoExceptions();
		}
	}
}
