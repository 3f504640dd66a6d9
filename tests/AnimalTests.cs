using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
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
		protected readonly Transform Holder;

		protected FarmSceneTest()
		{
			StandIn.SetBuildScenes("Persistent", "Farm");
			SceneManager.LoadScene(0);
			SceneManager.LoadSceneAsync("Farm", LoadSceneMode.Additive);
			Assert.True(StandIn.RunUntil(() => SceneManager.sceneCount == 2, 5f));
			var character = new CharacterData { characterName = "Tester" };
			foreach (ProfessionType p in Enum.GetValues(typeof(ProfessionType)))
				character.Professions[p] = new Profession();
			Make<GameSave>("GameSave").AddNewCharacter(character);
			Make<GameManager>("GameManager");
			if (!AudioManager.Instance) Make<AudioManager>("AudioManager");
			Make<ClothingLoader>("ClothingLoader").LoadedClothing = true; // the player's body layers are not built here
			var farm = ScriptableObject.CreateInstance<SceneSettings>();
			farm.sceneName = "Farm";
			farm.mapType = MapType.Farm;
			Make<SceneSettingsManager>("SceneSettingsManager").sceneDictionary[1] = farm;
			var day = Child("DayCycle", null);
			day.SetActive(false);
			Set(day.AddComponent<DayCycle>(), "_timeTMP", Make<TextMeshProUGUI>("Time", day.transform));
			day.GetComponent<DayCycle>().enabled = false;
			day.SetActive(true);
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
			prefabList.HeartAnimation = Clip(6, 12);
			var particle = Make<ParticleSystem>("Particle", Holder);
			foreach (FieldInfo f in typeof(global::Wish.Prefabs).GetFields().Where(f => f.FieldType == typeof(ParticleSystem)))
				f.SetValue(prefabList, particle);
			Player = BuildPlayer();
			Player.InitializeAsOwner(true);
			Inv = Player.PlayerInventory;
			StandIn.Step();
		}

		/// <summary>As AssertNoExceptions, showing the first ones in full.</summary>
		protected void NoExceptions() => Assert.False(Exceptions.Any(), string.Join("\n", Exceptions.Take(2)));

		protected static T Make<T>(string name, Transform parent = null) where T : Component
		{
			var go = Child(name, parent);
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		protected static GameObject Child(string name, Transform parent)
		{
			var go = new GameObject(name);
			if (parent) go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>An animation clip asset of that many frames at that rate.</summary>
		protected static global::Wish.AnimationClip Clip(int frames, float rate)
		{
			var clip = ScriptableObject.CreateInstance<global::Wish.AnimationClip>();
			Set(clip, "_frames", Enumerable.Repeat<Sprite>(null, frames).ToList());
			Set(clip, "_frameRate", rate);
			return clip;
		}

		/// <summary>Sets a serialized field as the inspector would.</summary>
		protected static void Set(object target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f == null) continue;
				f.SetValue(target, value);
				return;
			}
			throw new ArgumentException(field);
		}

		/// <summary>Puts an item in an action bar slot and selects it with its number key.</summary>
		protected void Hold(int id, int amount = 1, int slot = 0)
		{
			Inv.AddItem(id, amount, slot, false);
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
			graphics.Squares = new List<Square> { new Square { TopLeft = new Vector2(0, pixels), TopRight = new Vector2(pixels, pixels) } };
			return go.AddComponent<T>();
		}

		Player BuildPlayer()
		{
			var go = new GameObject("Player");
			go.SetActive(false);
			go.tag = "Player";
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>().size = Vector2.one;
			Make<Transform>("Graphics", go.transform);
			Make<PlayerAnimationLayers>("Animation", go.transform).enabled = false;
			Make<SkillStats>("SkillStats", go.transform);
			var inv = Make<PlayerInventory>("Inventory", go.transform);
			var bar = Make<Transform>("ActionBar", inv.transform);
			var panel = Make<Transform>("InventoryPanel", inv.transform);
			var icons = new List<ActionBarIcon>();
			for (int i = 0; i < 65; i++)
			{
				var slot = Make<Slot>("Slot" + i, i < 10 ? bar : panel);
				if (i < 10)
				{
					var icon = slot.gameObject.AddComponent<ActionBarIcon>();
					Set(icon, "_hotKey", Make<TextMeshProUGUI>("HotKey", slot.transform));
					icons.Add(icon);
				}
				if (i >= 50 && i <= 63)
				{
					Set(slot, "_armorSlot", true);
					Set(slot, "_armorType", (ArmorType)new[] { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 6, 7, 7 }[i - 50]);
				}
				if (i == 64) Set(slot, "_excludeFromAutoFill", true);
			}
			Set(inv, "_actionBarPanel", bar);
			Set(inv, "_inventoryPanel", panel);
			Set(inv, "_actionBarIcons", icons);
			Set(inv, "_actionBarHighlight", new GameObject("Highlight"));
			Set(inv, "_inventoryMajorTabs", new List<Transform>());
			Set(inv, "_panels", Enumerable.Range(0, 7).Select(i => Make<Transform>("Panel" + i, inv.transform)).ToList());
			foreach (string label in new[] { "_coinsTMP", "_orbsTMP", "_ticketsTMP", "_attackTMP", "_defTMP" })
				Set(inv, label, Make<TextMeshProUGUI>(label, inv.transform));
			foreach (string image in new[] { "spell1Image", "spell2Image" })
			{
				var itemImage = Make<ItemImage>(image, inv.transform);
				Set(itemImage, "_image", itemImage.gameObject.AddComponent<Image>());
				Set(itemImage, "enableRarityBackground", false);
				Set(inv, image, itemImage);
			}
			var toggles = new List<VisibilityToggle>();
			for (int i = 0; i < 5; i++)
			{
				var toggle = Make<VisibilityToggle>("Visible" + i, inv.transform);
				var control = toggle.gameObject.AddComponent<Toggle>();
				control.isOn = true;
				Set(toggle, "_toggle", control);
				toggles.Add(toggle);
			}
			Set(inv, "visibilityToggles", toggles);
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
			Set(handler.AddComponent<FarmAnimalHandler>(), "_animalCountTMP", Make<TextMeshProUGUI>("Count", handler.transform));
			handler.SetActive(true);
			var chicken = AIPrefab<Animal>("Chicken");
			chicken.animalName = "Chicken";
			Set(chicken, "itemToDrop", ItemDatabase.GetItemData(1600));
			var spawner = Child("ChickenSpawnItem", Holder).AddComponent<AnimalSpawnItem>();
			spawner.animalToSpawnAi = chicken;
			spawner._decoration = Child("ChickenDecoration", Holder).AddComponent<Decoration>();
			Set(spawner, "itemData", ItemDatabase.GetItemData(13000));
			ItemDatabase.GetItemData(13000).useItem = spawner;
			return spawner;
		}

		void ClickAt(Vector3 position, int button)
		{
			StandIn.SetMousePosition(position);
			StandIn.RunFrames(2);
			StandIn.SetMouseButton(button, true);
			StandIn.RunFrames(1);
			StandIn.SetMouseButton(button, false);
			StandIn.RunFrames(1);
		}

		// G1: farm animals (place, pet, feed, pick up, overnight)
		[Fact]
		public void APlacedAnimalIsFedLosesRelationshipHungryOvernightIsPickedUpAndPetted()
		{
			ChickenSpawner();
			Hold(13000);
			ClickAt(new Vector3(2f, 1f, 0f), 0);
			Assert.Equal(0, Inv.GetAmount(13000));
			var data = Assert.Single(GameSave.Instance.CurrentWorld.animals);
			Assert.Equal((5, 4f), (data.hunger, data.relationship));
			Animal chicken = NPCManager.Instance.animals[data];

			Hold(13201, 2, 2);
			data.hunger = 3;
			chicken.Interact(0);
			Assert.Equal((4, 1), (data.hunger, Inv.GetAmount(13201)));

			data.hunger = 0;
			NPCManager.Instance.UpdateAnimalsOvernight();
			Assert.Equal(2f, data.relationship);

			StandIn.RunFrames(150);
			ClickAt(chicken.transform.position, 1);
			Assert.False(chicken);
			Assert.Empty(GameSave.Instance.CurrentWorld.animals);
			Assert.Equal(1, Inv.GetAmount(13000));

			Hold(13000);
			ClickAt(new Vector3(-2f, 1f, 0f), 0);
			chicken = NPCManager.Instance.animals[data];
			data.hunger = 3;
			chicken.Interact(0);
			NoExceptions();
			Assert.InRange(UnityEngine.Object.FindObjectsOfType<Pickup>().Length, 1, 3);
			Assert.Equal(5f + 10f, GameSave.CurrentCharacter.Professions[ProfessionType.Farming].experience);
		}
	}
}
