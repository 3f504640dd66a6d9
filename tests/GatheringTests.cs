/*
 * Exercises gathering on the farm rig: felling a tree and its stump, shaking a fruit tree, picking
 * forage, opening a treasure chest, collecting currency and item pickups, fishing, and the fish
 * spawners' cap. Each helper builds an inactive GameObject and adds the children and
 * reflection-set fields its component reads. It then activates the object, so the component's
 * Awake runs on a complete object. Positions of decorations are in sub-tiles, six per tile, and
 * are set after activation. Tests act through input or direct calls, then count Pickup objects and
 * check inventory amounts and Exploration experience.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	public class GatheringTests : WorldTest
	{
		/// <summary>
		/// The tree has health 10 and stump health 5, so a hit of 10 fells it and a further hit of
		/// 5 clears the stump.
		/// </summary>
		Tree MakeTree(Vector3Int position)
		{
			var go = new GameObject("Tree");
			// While inactive, the components added below do not run Awake until every field is
			// set.
			go.SetActive(false);
			var graphics = Make<MeshGenerator>("Graphics", go.transform);
			graphics.gameObject.AddComponent<MeshRenderer>();
			Make<Slider>("Health", go.transform);
			var tree = go.AddComponent<Tree>();
			// Each child object's name matches the private field it fills.
			foreach (string part in new[] { "_stump", "_decals", "_shadow", "_mushroom", "_cobweb" })
				Set(tree, part, Make<Transform>(part, go.transform).gameObject);
			Set(tree, "_itemData", ItemDatabase.GetItemData(3001));
			Set(tree, "_woodHitSounds", new AudioClip[1]);
			Set(tree, "_treeHitParticle", Particle());
			Set(tree, "_barkParticles", Particle());
			Set(tree, "_fallCurve", new AnimationCurve());
			tree.treeHealth = 10;
			tree.stumpHealth = 5;
			tree.axeable = true;
			tree.size = new Vector2Int(6, 6);
			go.SetActive(true);
			// The position is set only after activation.
			tree.Position = position;
			return tree;
		}

		// chop trees and clear wood
		[Fact]
		public void AFelledTreeDropsLogsAndItsStumpTwoFewer()
		{
			// Sub-tile (60,0) is tile (10,0); the player and pointer below are placed on that tile
			// so the axe hits it.
			Tree tree = MakeTree(new Vector3Int(60, 0, 0));
			// With the mushroom flag set, felling also drops the mushroom, which the log count
			// below includes.
			tree.data.mushroom = true;
			// the axe hits the tree under the cursor and shows its hit particles
			var hitParticle = Make<Transform>("AxeHit", Hold).gameObject;
			Set(MakeTool<Axe>(3101), "_hitParticles", new System.Collections.Generic.List<GameObject> { hitParticle });
			Player.transform.position = new Vector3(10.5f, 0.5f);
			Inv.AddItem(3101, 1, 0);
			Press(KeyCode.Alpha1);
			StandIn.SetMousePosition(new Vector3(10.5f, 0.5f * Mathf.Sqrt(2f)));
			StandIn.RunFrames(2);
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			StandIn.RunFrames(30);
			// A clone of the hit particle shows that the axe's swing reached the tree.
			Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "AxeHit(Clone)");
			AssertNoExceptions();
			// Damage of 10 equals the tree's health and fells it; 180 frames let the fall and the
			// drops finish.
			tree.Hit(10, Vector3.zero, false);
			StandIn.RunFrames(180);
			var logs = Object.FindObjectsOfType<Pickup>().Where(p => p.Item.ID() == 3001).ToList();
			// 4-6 logs plus the mushroom (also 3001 here)
			Assert.InRange(logs.Count, 5, 7);
			Assert.Equal(5f, GameSave.CurrentCharacter.Professions[ProfessionType.Exploration].experience);
			tree.Hit(5, Vector3.zero, false);
			StandIn.RunFrames(180);
			// Pickups that were already there are subtracted, leaving only the stump's drops.
			int stumpLogs = Object.FindObjectsOfType<Pickup>().Count(p => p.Item.ID() == 3001) - logs.Count;
			Assert.InRange(stumpLogs, 2, 4);
			Assert.False(tree);
			// Once the stump is cleared, the tree's sub-tile no longer holds a decoration.
			Assert.False(GameManager.Instance.TryGetObjectSubTile<Decoration>(new Vector3Int(60, 0, 0), out _));
			AssertNoExceptions();
		}


		/// <summary>
		/// Sub-tile coordinates are divided by 6 for the world position; for example, (30,0)
		/// becomes (5,0). setUp runs before activation, so fields it sets are in place for Awake.
		/// </summary>
		T MakeDecoration<T>(string name, Vector3Int position, System.Action<T> setUp) where T : Decoration
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.transform.position = new Vector3(position.x / 6f, position.y / 6f, 0f);
			var graphics = Make<MeshGenerator>("Graphics", go.transform);
			graphics.gameObject.AddComponent<MeshRenderer>();
			var decoration = go.AddComponent<T>();
			decoration.size = new Vector2Int(6, 6);
			setUp(decoration);
			go.SetActive(true);
			decoration.Position = position;
			decoration.SetMeta(new DecorationPositionData());
			return decoration;
		}

		// forage, fruit trees, treasure chests and dropped items
		[Fact]
		public void ShakingAFruitTreeDropsEachFruitForFiveEXP()
		{
			var tree = MakeDecoration<ForageTree>("Apple Tree", new Vector3Int(30, 0, 0), t =>
			{
				t.fruitItem = ItemDatabase.GetItemData(1000);
				t.spots = Enumerable.Range(0, 3).Select(i => Make<SpriteRenderer>("Spot" + i, t.transform)).ToArray();
				Set(t, "_treeHitParticle", Particle());
			});
			// A 1 in each of the three meta bytes marks a spot holding fruit, and every spot gets
			// a sprite.
			tree.SetMeta(new DecorationPositionData { meta = new byte[] { 1, 1, 1 } });
			Assert.All(tree.spots, spot => Assert.NotNull(spot.sprite));
			tree.Interact(0);
			StandIn.RunFrames(120);
			Assert.Equal(3, Object.FindObjectsOfType<Pickup>().Count(p => p.Item.ID() == 1000));
			// Three fruits at 5 experience each make 15.
			Assert.Equal(15f, GameSave.CurrentCharacter.Professions[ProfessionType.Exploration].experience);
			Assert.All(tree.spots, spot => Assert.Null(spot.sprite));
			// Shaking clears every spot's byte back to zero.
			Assert.Equal(new byte[3], tree.meta);
			AssertNoExceptions();
		}

		[Fact]
		public void PickingForageGivesItsItemAndEXPAndClearsTheTile()
		{
			var forage = MakeDecoration<PickupDecoration>("Mushroom", new Vector3Int(24, 0, 0), d =>
			{
				Set(d, "itemData", ItemDatabase.GetItemData(2005));
				Set(d, "foragingEXP", 3f);
			});
			Assert.True(GameManager.Instance.TryGetObjectSubTile<Decoration>(new Vector3Int(24, 0, 0), out _));
			forage.Interact(0);
			// A single step is enough for the item and experience to arrive.
			StandIn.Step();
			Assert.Equal(1, Inv.GetAmount(2005));
			Assert.Equal(3f, GameSave.CurrentCharacter.Professions[ProfessionType.Exploration].experience);
			Assert.False(forage);
			Assert.False(GameManager.Instance.TryGetObjectSubTile<Decoration>(new Vector3Int(24, 0, 0), out _));
			AssertNoExceptions();
		}

		[Fact]
		public void ATreasureChestDropsTenItemsInTurnThenGoes()
		{
			var chest = MakeDecoration<TreasureChest>("Treasure", new Vector3Int(36, 0, 0), c =>
			{
				Make<Animator>("Animator", c.transform);
				// With one item, chance 1 and an amount range of 2 to 2, every drop is item 3001.
				var drops = new RandomArray();
				Set(drops, "items", new[] { ItemDatabase.GetItemData(3001) });
				Set(drops, "chances", new[] { 1f });
				Set(drops, "amounts", new[] { new Vector2Int(2, 2) });
				Set(c, "drops", drops);
			});
			chest.Interact(0);
			StandIn.RunFrames(5);
			// After five frames some pickups have appeared but not all ten, which shows the drops
			// come one at a time.
			int early = Object.FindObjectsOfType<Pickup>().Length;
			Assert.InRange(early, 1, 9);
			StandIn.RunFrames(120);
			var drops = Object.FindObjectsOfType<Pickup>();
			Assert.Equal(10, drops.Length);
			Assert.All(drops, p => Assert.Equal(3001, p.Item.ID()));
			Assert.False(chest);
			AssertNoExceptions();
		}

		[Fact]
		public void CoinOrbAndTicketPickupsAddToTheWorldTotals()
		{
			// Seven of 60000, four of 60001 and two of 60002 are spawned at x = 3, away from the
			// player.
			Pickup.Spawn(3f, 0f, 0f, 60000, 7);
			Pickup.Spawn(3f, 0f, 0f, 60001, 4);
			Pickup.Spawn(3f, 0f, 0f, 60002, 2);
			StandIn.RunFrames(60);
			Player.transform.position = new Vector3(3f, 0f, 0f);
			var world = GameSave.Instance.CurrentWorld;
			// The totals are taken after the spawn, so only what is picked up counts.
			var before = (world.coins, world.orbs, world.tickets);
			StandIn.RunFrames(180);
			Assert.Equal((before.coins + 7, before.orbs + 4, before.tickets + 2), (world.coins, world.orbs, world.tickets));
			// Coins go to the world total, not into the inventory.
			Assert.Equal(0, Inv.GetAmount(60000));
			// Only one notification shows for the three pickups.
			Assert.Single(NotificationStack.Instance.GetComponentsInChildren<Notification>());
			AssertNoExceptions();
		}

		[Fact]
		public void ASpawnedPickupWalkedOverJoinsTheInventory()
		{
			Pickup.Spawn(3f, 0f, 0f, 3001, 3);
			StandIn.RunFrames(60);
			// The player is moved onto the pickups only after they have had 60 frames to settle.
			Player.transform.position = new Vector3(3f, 0f, 0f);
			StandIn.RunFrames(120);
			AssertNoExceptions();
			Assert.Equal(3, Inv.GetAmount(3001));
		}

		/// <summary>
		/// The rod is parented under Hold with its bobber, a 0.25-wide trigger collider and its UI
		/// parts. Its swing clip is six frames at 12 fps, which lasts 0.5 s.
		/// </summary>
		FishingRod RodPrefab()
		{
			var go = new GameObject("FishingRod");
			go.transform.SetParent(Hold, false);
			go.AddComponent<Animator>();
			var bobber = Make<Bobber>("Bobber", go.transform);
			bobber.gameObject.AddComponent<Animator>();
			bobber.gameObject.AddComponent<Rigidbody2D>();
			var hit = bobber.gameObject.AddComponent<BoxCollider2D>();
			hit.isTrigger = true;
			hit.size = Vector2.one * 0.25f;
			var rod = go.AddComponent<FishingRod>();
			Set(rod, "_bobber", bobber);
			Set(rod, "_bobberCurve", new AnimationCurve());
			Set(rod, "_bobberStart", Make<Transform>("BobberStart", go.transform));
			Set(rod, "_lineRenderer", Make<LineRenderer>("Line", go.transform));
			Set(rod, "_catenary", Make<CatenaryLineRenderer>("Catenary", go.transform));
			Set(rod, "_powerSlider", Make<Slider>("Power", go.transform));
			Set(rod, "_powerSliderFillImage", Make<Image>("Fill", go.transform));
			Set(rod, "_sliderImages", new System.Collections.Generic.List<Image>());
			var swing = ScriptableObject.CreateInstance<global::Wish.AnimationClip>();
			Set(swing, "_frameRate", 12f);
			Set(swing, "_frames", new System.Collections.Generic.List<Sprite>(new Sprite[6]));
			Set(rod, "_attackAnimation", swing);
			Set(rod, "_bobberHitWaterParticles", Particle());
			Set(rod, "_waterDistortionParticles", Particle());
			return rod;
		}

		/// <summary>
		/// The fish has a 3x3 trigger around it and wander bounds of 1, and it uses the data of
		/// item 1500.
		/// </summary>
		Fish MakeFish(Vector3 position, Transform parent = null)
		{
			var go = new GameObject("Trout");
			go.SetActive(false);
			go.transform.SetParent(parent, false);
			go.transform.position = position;
			go.AddComponent<Rigidbody2D>();
			var sight = go.AddComponent<BoxCollider2D>();
			sight.isTrigger = true;
			sight.size = Vector2.one * 3f;
			var graphics = Make<MeshGenerator>("Graphics", go.transform).gameObject;
			graphics.AddComponent<MeshRenderer>();
			graphics.AddComponent<Animator>();
			var fish = go.AddComponent<Fish>();
			fish.fishData = ItemDatabase.GetItemData<FishData>(1500);
			Set(fish, "_wanderBounds", 1f);
			go.SetActive(true);
			return fish;
		}

		// fish
		[Fact]
		public void ACastBobberInWaterGetsABiteAndAClickCatchesTheFish()
		{
			MakeUI();
			ItemDatabase.GetItemData(3300).useItem = RodPrefab();
			var water = new GameObject("Water");
			water.layer = LayerMask.NameToLayer("Water");
			var pond = water.AddComponent<BoxCollider2D>();
			pond.isTrigger = true;
			// This 6x6 trigger, centred at (6,0), spans x 3 to 9 and y -3 to 3.
			pond.size = new Vector2(6f, 6f);
			water.transform.position = new Vector3(6f, 0f, 0f);
			water.AddComponent<Water>();
			var tiles = Make<UnityEngine.Tilemaps.Tilemap>("Data");
			// The data tilemap marks x 0..11 and y 0..3 as water and replaces GameManager's data
			// layer.
			for (int x = 0; x < 12; x++)
				for (int y = 0; y < 4; y++)
					tiles.SetTile(new Vector3Int(x, y, 0), new DataTile { waterType = WaterType.Water });
			Set(GameManager.Instance, "_dataLayer", tiles);
			// The fish starts at (4, 0.5), inside the water trigger.
			Fish fish = MakeFish(new Vector3(4f, 0.5f, 0f));
			Inv.AddItem(3300, 1, 0);
			// One step equips item 3300 from slot 0 before the rod is read from the player.
			StandIn.Step();
			var rod = (FishingRod)Player.UseItem;

			// a cast that would land on dry ground is called off, and the next cast still reels in
			StandIn.SetMousePosition(new Vector3(-10f, 0f, 0f));
			StandIn.SetMouseButton(0, true);
			// Holding the button for 120 frames charges the cast before it is released.
			StandIn.RunFrames(120);
			StandIn.SetMouseButton(0, false);
			StandIn.RunFrames(60);
			StandIn.SetMousePosition(new Vector3(10f, 0f, 0f));
			StandIn.SetMouseButton(0, true);
			StandIn.RunFrames(120);
			StandIn.SetMouseButton(0, false);
			// The test waits up to 15 s for a fish to bite the bobber.
			Assert.True(StandIn.RunUntil(() => rod.CurrentFish, 15f), "no bite");
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			Assert.True(StandIn.RunUntil(() => !fish, 10f), "not caught");
			StandIn.RunFrames(120);
			string line = ((TMPro.TextMeshProUGUI)Field(DialogueController.Instance, "_bustTMP")).text;
			// Rich-text tags are stripped from the line before its text is compared.
			Assert.StartsWith("You caught a Trout!", System.Text.RegularExpressions.Regex.Replace(line, "<.*?>", ""));
			// Two Space presses advance the catch dialogue, each waiting for its scrolling to end.
			for (int i = 0; i < 2; i++)
			{
				StandIn.SetKey(KeyCode.Space, true);
				StandIn.Step();
				StandIn.SetKey(KeyCode.Space, false);
				StandIn.RunUntil(() => !DialogueController.Instance.Scrolling, 5f);
			}
			Assert.True(StandIn.RunUntil(() => !DialogueController.Instance.DialogueOnGoing, 5f));
			Assert.Contains(GameSave.CurrentCharacter.Professions[ProfessionType.Exploration].experience, new[] { 10f, 12.5f, 17.5f, 25f });
			// Once the catch is over, the hotbar item can be changed again.
			Assert.True(PlayerInput.AllowChangeActionBarItem);
			AssertNoExceptions();

			// a click while the next fish nibbles calls the cast off, and the fish swims away
			fish = MakeFish(new Vector3(4f, 0.5f, 0f));
			StandIn.SetMouseButton(0, true);
			StandIn.RunFrames(120);
			StandIn.SetMouseButton(0, false);
			// the bobber stays on the water while the player steps back
			var bobber = (Bobber)Field(rod, "_bobber");
			Assert.True(StandIn.RunUntil(() => rod.ReadyForFish, 5f));
			Vector2 landed = bobber.transform.position;
			Player.transform.position += new Vector3(-1f, 0f, 0f);
			StandIn.Step();
			Assert.Equal(landed, (Vector2)bobber.transform.position);
			// A running bite routine on the fish marks a nibble.
			Assert.True(StandIn.RunUntil(() => Field(fish, "biteRoutine") != null, 15f), "no nibble");
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			// The 600 frames let the fish swim off and the rod settle after the cast is called
			// off.
			StandIn.RunFrames(600);
			AssertNoExceptions();
		}

		[Fact]
		public void FishSpawnersNeverHoldMoreThanFiveFish()
		{
			var settings = ScriptableObject.CreateInstance<PlaySettings>();
			// Fish spawning is switched on through a play-settings asset wired into a new manager.
			settings.spawnFish = true;
			Set(Make<PlaySettingsManager>("PlaySettings"), "_playSettings", settings);
			var manager = Make<FishSpawnManager>("FishSpawnManager");
			// The one fish in the list sits under Hold.
			Set(manager, "_fish", new System.Collections.Generic.List<Fish> { MakeFish(Vector3.zero, Hold) });
			for (int i = 0; i < 7; i++)
			{
				var spawner = Make<FishSpawner>("Spawner" + i);
				// There are seven spawners, 3 units apart from x = 20 to x = 38, more than the cap
				// of five.
				spawner.transform.position = new Vector3(20f + 3f * i, 0f, 0f);
				spawner._fish = new RandomStringArray(new[] { "Trout" }, new[] { 1f });
			}
			StandIn.Step();
			manager.Initialize();
			// Only fish active in the hierarchy count, so any fish still pooled under Hold are
			// excluded.
			System.Func<int> count = () => Object.FindObjectsOfType<Fish>().Count(f => f.gameObject.activeInHierarchy);
			Assert.True(StandIn.RunUntil(() => count() == 5, 900f, 0.25f));
			// After the count first reaches five, 200 more frames check that it stays there.
			StandIn.RunFrames(200, 0.25f);
			Assert.Equal(5, count());
			AssertNoExceptions();
		}
	}
}
