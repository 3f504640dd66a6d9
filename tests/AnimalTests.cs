/*
 * Builds a farm scene with its managers and a local player, then drives farm animals and pets
 * through simulated keys, mouse clicks and frames run by StandIn. FarmSceneTest's constructor
 * builds this world for each test. Its helpers put items in action bar slots, make prefabs under
 * an inactive holder and set serialized fields by name. Components whose setup reads serialized
 * fields are added while their object is inactive, and the object is activated only after the
 * fields are set, because Unity runs Awake when an object becomes active. AnimalTests links the
 * chicken and dog spawn items to their item ids and checks placement, feeding, overnight updates,
 * pickup, the pet panel and mount speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	/// <summary>
	/// The farm loaded over the persistent scene with its settings, a new character's save, the
	/// managers and the local player with its inventory, as the game scenes hold them.
	/// </summary>
	public abstract class FarmSceneTest : GameTest
	{
		protected Player Player;
		protected PlayerInventory Inv;
		/// <summary>
		/// Inactive parent of the prefabs built here, so its children stay dormant and are only
		/// copied.
		/// </summary>
		protected readonly Transform Holder;

		protected FarmSceneTest()
		{
			WorldTest.LoadFarm("Persistent", "Farm");
			Make<GameSave>("GameSave").AddNewCharacter(WorldTest.NewCharacter());
			Make<GameManager>("GameManager");
			if (!AudioManager.Instance) Make<AudioManager>("AudioManager");
			Make<ClothingLoader>("ClothingLoader").LoadedClothing = true; // the player's body layers are not built here
			var farm = ScriptableObject.CreateInstance<SceneSettings>();
			farm.sceneName = "Farm";
			farm.mapType = MapType.Farm;
			Make<SceneSettingsManager>("SceneSettingsManager").sceneDictionary[1] = farm;
			// The day cycle is built inactive so its time text is set before Awake, and it is
			// disabled before activation so its Update never runs in these tests.
			var day = Child("DayCycle", null);
			day.SetActive(false);
			Set(day.AddComponent<DayCycle>(), "_timeTMP", Make<TextMeshProUGUI>("Time", day.transform));
			day.GetComponent<DayCycle>().enabled = false;
			day.SetActive(true);
			// The NPC manager gets an empty prefab list before it wakes.
			var npcs = Child("NPCManager", null);
			npcs.SetActive(false);
			Set(npcs.AddComponent<NPCManager>(), "_npcPrefabs", new List<NPCAI>());
			npcs.SetActive(true);
			Make<ParticleManager>("ParticleManager");
			Make<MouseVisualManager>("MouseVisualManager");
			Holder = Make<Transform>("Prefabs (inactive holder)");
			Holder.gameObject.SetActive(false);
			var pickup = Child("Pickup", Holder);
			var sprite = Make<SpriteRenderer>("Sprite", pickup.transform);
			pickup.AddComponent<Rigidbody2D>();
			pickup.AddComponent<BoxCollider2D>().isTrigger = true;
			Set(pickup.AddComponent<Pickup>(), "meshGenerator", sprite);
			var prefabList = Make<global::Wish.Prefabs>("PrefabList");
			prefabList.Pickup = pickup;
			prefabList.Heart = Child("Heart", Holder);
			// Six frames at 12 per second make a half-second heart animation.
			prefabList.HeartAnimation = Clip(6, 12);
			var particle = Make<ParticleSystem>("Particle", Holder);
			// Every ParticleSystem field of the prefab list, found by reflection, gets the same
			// particle object.
			foreach (FieldInfo f in typeof(global::Wish.Prefabs).GetFields().Where(f => f.FieldType == typeof(ParticleSystem)))
				f.SetValue(prefabList, particle);
			Player = BuildPlayer();
			Player.InitializeAsOwner(true);
			Inv = Player.PlayerInventory;
			// One step lets the new objects run their first frame before a test acts.
			StandIn.Step();
		}

		/// <summary>As AssertNoExceptions, showing the first ones in full.</summary>
		protected void NoExceptions() => Assert.False(Exceptions.Any(), string.Join("\n", Exceptions.Take(2)));

		protected static T Make<T>(string name, Transform parent = null) where T : Component => WorldTest.Make<T>(name, parent);

		protected static GameObject Child(string name, Transform parent)
		{
			var go = new GameObject(name);
			// A null parent leaves the object at the root; false keeps its local position at zero
			// under the parent.
			if (parent) go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>An animation clip asset of that many frames at that rate.</summary>
		protected static global::Wish.AnimationClip Clip(int frames, float rate)
		{
			var clip = ScriptableObject.CreateInstance<global::Wish.AnimationClip>();
			// The frames are null sprites, so the list length only sets the frame count.
			Set(clip, "_frames", Enumerable.Repeat<Sprite>(null, frames).ToList());
			Set(clip, "_frameRate", rate);
			return clip;
		}

		/// <summary>Sets a serialized field as the inspector would.</summary>
		protected static void Set(object target, string field, object value) => WorldTest.Set(target, field, value);

		/// <summary>Puts an item in an action bar slot and selects it with its number key.</summary>
		protected void Hold(int id, int amount = 1, int slot = 0)
		{
			Inv.AddItem(id, amount, slot, false);
			// Alpha1 + slot maps slot 0 to key 1 and slot 2 to key 3; the key is held for two
			// frames before release.
			StandIn.SetKey(KeyCode.Alpha1 + slot, true);
			StandIn.RunFrames(2);
			StandIn.SetKey(KeyCode.Alpha1 + slot, false);
		}

		/// <summary>A prefab (inactive holder) of an AI body: rigidbody, collider and a mesh of the given height in pixels.</summary>
		protected T AIPrefab<T>(string name, int pixels = 24) where T : Component
		{
			var go = Child(name, Holder);
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			var graphics = Make<MeshGenerator>("Graphics", go.transform);
			graphics.gameObject.AddComponent<MeshRenderer>();
			// One square from (0, pixels) to (pixels, pixels) sets the mesh height, 24 pixels by
			// default.
			graphics.Squares = new List<Square> { new Square { TopLeft = new Vector2(0, pixels), TopRight = new Vector2(pixels, pixels) } };
			return go.AddComponent<T>();
		}

		/// <summary>The player with its inventory, skill stats and an idle animation component (no body layers).</summary>
		Player BuildPlayer()
		{
			var go = WorldTest.PlayerObject();
			// The animation component is disabled, and the player object is activated last so all
			// its components wake together.
			Make<PlayerAnimationLayers>("Animation", go.transform).enabled = false;
			Make<SkillStats>("SkillStats", go.transform);
			WorldTest.Inventory(go.transform);
			var player = go.AddComponent<Player>();
			go.SetActive(true);
			return player;
		}
	}

	public class AnimalTests : FarmSceneTest
	{
		AnimalSpawnItem ChickenSpawner()
		{
			var handler = Child("FarmAnimalHandler", null);
			handler.SetActive(false);
			// The handler gets its count text before it wakes.
			Set(handler.AddComponent<FarmAnimalHandler>(), "_animalCountTMP", Make<TextMeshProUGUI>("Count", handler.transform));
			handler.SetActive(true);
			var chicken = AIPrefab<Animal>("Chicken");
			chicken.animalName = "Chicken";
			// The chicken prefab drops item 1600; item 13000's useItem points at the spawner, so
			// holding 13000 and clicking places a chicken.
			Set(chicken, "itemToDrop", ItemDatabase.GetItemData(1600));
			var spawner = Child("ChickenSpawnItem", Holder).AddComponent<AnimalSpawnItem>();
			spawner.animalToSpawnAi = chicken;
			spawner._decoration = Child("ChickenDecoration", Holder).AddComponent<Decoration>();
			Set(spawner, "itemData", ItemDatabase.GetItemData(13000));
			ItemDatabase.GetItemData(13000).useItem = spawner;
			return spawner;
		}

		/// <summary>
		/// Moves the mouse, waits two frames, then presses the button for one frame and releases it
		/// for one; button 0 is the left button and 1 the right.
		/// </summary>
		void ClickAt(Vector3 position, int button)
		{
			StandIn.SetMousePosition(position);
			StandIn.RunFrames(2);
			StandIn.SetMouseButton(button, true);
			StandIn.RunFrames(1);
			StandIn.SetMouseButton(button, false);
			StandIn.RunFrames(1);
		}

		// farm animals (place, pet, feed, pick up, overnight)
		[Fact]
		public void APlacedAnimalIsFedLosesRelationshipHungryOvernightIsPickedUpAndPetted()
		{
			ChickenSpawner();
			Hold(13000);
			// A left click at (2, 1) is expected to use up the spawn item and add one save entry
			// with hunger 5 and relationship 4.
			ClickAt(new Vector3(2f, 1f, 0f), 0);
			Assert.Equal(0, Inv.GetAmount(13000));
			var data = Assert.Single(GameSave.Instance.CurrentWorld.animals);
			Assert.Equal((5, 4f), (data.hunger, data.relationship));
			// The NPC manager maps each save entry to its live animal.
			Animal chicken = NPCManager.Instance.animals[data];

			// Two of item 13201 are put in slot 2 and selected; with hunger at 3, one Interact is
			// expected to use one item and raise hunger to 4.
			Hold(13201, 2, 2);
			data.hunger = 3;
			chicken.Interact(0);
			Assert.Equal((4, 1), (data.hunger, Inv.GetAmount(13201)));

			// Hunger 0 at the overnight update is expected to lower the relationship from 4 to 2.
			data.hunger = 0;
			NPCManager.Instance.UpdateAnimalsOvernight();
			Assert.Equal(2f, data.relationship);

			StandIn.RunFrames(150);
			// A right click on the chicken is expected to destroy it, remove its save entry and
			// give back the spawn item.
			ClickAt(chicken.transform.position, 1);
			Assert.False(chicken);
			Assert.Empty(GameSave.Instance.CurrentWorld.animals);
			Assert.Equal(1, Inv.GetAmount(13000));

			Hold(13000);
			ClickAt(new Vector3(-2f, 1f, 0f), 0);
			// The chicken placed again is expected under the same data object.
			chicken = NPCManager.Instance.animals[data];
			data.hunger = 3;
			// Slot 0 is selected and now empty, so this Interact runs with nothing in hand.
			chicken.Interact(0);
			NoExceptions();
			// Only a range of pickup objects is checked, from one to three.
			Assert.InRange(UnityEngine.Object.FindObjectsOfType<Pickup>().Length, 1, 3);
			// The expected farming experience is two awards, 5 and 10, summed over the test.
			Assert.Equal(5f + 10f, GameSave.CurrentCharacter.Professions[ProfessionType.Farming].experience);
		}
	
		/// <summary>Item 13100 places a dog, a pet the pet manager also knows by name.</summary>
		Pet DogSpawner()
		{
			var dog = AIPrefab<Pet>("Dog");
			dog.petItemData = ItemDatabase.GetItemData(13100);
			// The pet manager gets its pet list before it wakes.
			var manager = Child("PetManager", null);
			manager.SetActive(false);
			Set(manager.AddComponent<PetManager>(), "_pets", new List<Pet> { dog });
			manager.SetActive(true);
			var spawner = Child("DogSpawnItem", Holder).AddComponent<PetSpawnItem>();
			spawner.petToSpawn = dog;
			spawner._decoration = Child("DogDecoration", Holder).AddComponent<Decoration>();
			Set(spawner, "itemData", ItemDatabase.GetItemData(13100));
			ItemDatabase.GetItemData(13100).useItem = spawner;
			return dog;
		}

		// pets and mounts (place, leash, pick up)
		[Fact]
		public void APlacedPetIsLeashedFollowsThePlayerAndIsPickedUpByRightClick()
		{
			DogSpawner();
			Hold(13100);
			ClickAt(new Vector3(2f, 1f, 0f), 0);
			Assert.Equal(0, Inv.GetAmount(13100));
			var data = Assert.Single(GameSave.Instance.CurrentWorld.pets);
			Pet placed = NPCManager.Instance.pets[data];
			// A placed pet is expected not to follow until it is used with item 13200 in hand.
			Assert.False(placed.followPlayer);

			Hold(13200, 1, 2);
			placed.Interact(0);
			// Unity destroys objects at the end of a frame, so a step is needed before the null
			// check on placed.
			StandIn.Step();
			Assert.False(placed);
			Assert.Empty(GameSave.Instance.CurrentWorld.pets);
			// The follower is a new pet object held by the player, not the placed one.
			Pet dog = Player.PlayerPet;
			Assert.True(dog.followPlayer);
			// After the player moves 4 units left, 120 frames are expected to bring the dog within
			// 3 units.
			Player.transform.position = new Vector3(-4f, 0f, 0f);
			StandIn.RunFrames(120);
			Assert.InRange(Vector2.Distance(dog.transform.position, Player.transform.position), 0f, 3f);

			ClickAt(dog.transform.position, 1);
			StandIn.Step();
			NoExceptions();
			Assert.False(dog);
			Assert.False(Player.PlayerPet);
			Assert.Equal(1, Inv.GetAmount(13100));
		}

		/// <summary>
		/// Holds the right arrow for five frames, reads the horizontal velocity, then releases and
		/// runs five more frames before the next call.
		/// </summary>
		float RunSpeed()
		{
			StandIn.SetKey(KeyCode.RightArrow, true);
			StandIn.RunFrames(5);
			StandIn.SetKey(KeyCode.RightArrow, false);
			float speed = Player.GetComponent<Rigidbody2D>().velocity.x;
			StandIn.RunFrames(5);
			return speed;
		}

		// pets and mounts (the pet panel, the whistle and riding)
		[Fact]
		public void ThePetPanelSummonsAnUnlockedPetAndTheWhistleMountsThePlayerFaster()
		{
			DogSpawner();
			var panel = Child("PetPanel", null);
			panel.SetActive(false);
			panel.AddComponent<PetPanel>();
			// Three icons named "", "Dog" and "Cat", each button calling its icon's SetPet.
			var icons = new[] { "", "Dog", "Cat" }.Select(name =>
			{
				var icon = Make<PetIcon>("Icon" + name, panel.transform);
				icon.pet = name;
				icon.gameObject.AddComponent<Image>();
				var button = icon.gameObject.AddComponent<UnityEngine.UI.Button>();
				button.onClick.AddListener(icon.SetPet);
				return icon;
			}).ToArray();
			// Only the dog is unlocked, so clicking the cat icon is expected to summon nothing.
			GameSave.Instance.SetProgressBoolCharacter("petunlockDog", true);
			panel.SetActive(true);
			icons[2].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.False(Player.PlayerPet);
			icons[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			StandIn.RunFrames(2);
			Pet dog = Player.PlayerPet;
			Assert.True(dog.followPlayer);
			Assert.Equal(13100, GameSave.CurrentCharacter.pet.id);
			// Expected icon colours: the unnamed icon white at 40% alpha, Dog white, Cat black.
			Assert.Equal(new[] { new Color(1, 1, 1, 0.4f), Color.white, Color.black }, icons.Select(i => i.GetComponent<Image>().color));

			var mount = Child("Horse", Holder).AddComponent<PlayerMount>();
			mount.gameObject.AddComponent<Animator>();
			var whistle = Child("Whistle", Holder).AddComponent<MountWhistle>();
			whistle.mount = mount;
			ItemDatabase.GetItemData(13300).useItem = whistle;
			// Walking speed is measured before mounting, to compare with the mounted speed.
			float walking = RunSpeed();
			Hold(13300, 1, 2);
			// A left click with the whistle held mounts the player; a second click dismounts.
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			Assert.True(Player.Mounted);
			// Mounted speed is expected to be 1.3 times walking speed, compared to two decimal
			// places.
			Assert.Equal(walking * 1.3f, RunSpeed(), 2);
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			Assert.False(Player.Mounted);
			NoExceptions();
		}

		[Fact]
		public void AnAnimalWithoutDataIsPetted()
		{
			// Instantiated directly, the chicken has no save entry, and it is expected to be
			// petted rather than fed.
			Animal chicken = UnityEngine.Object.Instantiate(ChickenSpawner().animalToSpawnAi, new Vector3(2f, 1f, 0f), Quaternion.identity);
			StandIn.Step();
			Assert.Equal("Pet Chicken", chicken.InteractionPoint.interactionText[0]);
			chicken.Interact(0);
			NoExceptions();
			Assert.Equal(2, chicken.animation);
		}
}
}
