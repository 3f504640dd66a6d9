/*
 * Drives building and interactable features in the town scene: placing decorations, fences, gates
 * and tables, the player house and its upgrade, walls, repair signs and small interactables.
 * Helpers build a Placeable item with its decoration prefab under Prefabs, select items by number
 * key and click at world positions, advancing frames through StandIn. Placed objects are found
 * again with GameManager.TryGetObjectSubTile by sub tile, where z is the layer. Decoration state
 * is caught from GameManager.onDecorationMetaUpdated and decoded with Decoration.DeserializeMeta.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class BuildingTests : TownTest
	{
		/// <summary>
		/// Item ids used in these tests; the Lamp id also serves the record player.
		/// </summary>
		const int Chair = 10510, FencePiece = 10520, Gate = 10530, Lamp = 10540;

		/// <summary>The item's Placeable with its decoration prefab (size one tile), as the item asset references them.</summary>
		T Placeable<T>(int id, params string[] parts) where T : Decoration
		{
			var decoration = Make<T>(typeof(T).Name, Prefabs);
			// Each named part becomes a child object assigned to the serialized field of the same
			// name, such as a fence's connectors.
			foreach (string part in parts)
				Set(decoration, part, Make<Transform>(part, decoration.transform).gameObject);
			decoration.size = new Vector2Int(6, 6);
			var placeable = Make<Placeable>(typeof(T).Name + "Item", Prefabs);
			placeable._decoration = decoration;
			placeable._itemData = ItemDatabase.GetItemData(id);
			// The item's useItem points at the Placeable, so holding the item and clicking places
			// the decoration.
			ItemDatabase.GetItemData(id).useItem = placeable;
			return decoration;
		}

		/// <summary>
		/// Names of the active direct children, in child order.
		/// </summary>
		static IEnumerable<string> Connectors(Component c) => c.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name);

		void Hold(int id, int amount, int slot = 0)
		{
			Inv.AddItem(id, amount, slot, false);
			Press(KeyCode.Alpha1 + slot);
		}

		/// <summary>
		/// Ten frames after the release give the placement time to finish.
		/// </summary>
		void ClickAt(float x, float y)
		{
			StandIn.SetMousePosition(new Vector3(x, y, 0));
			StandIn.RunFrames(2);
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			StandIn.RunFrames(10);
		}

		// place decorations, fences and gates
		[Fact]
		public void AChairPreviewsWhiteAndPlacesOnClickFencesSixApartConnectAndAGateToggles()
		{
			Placeable<Decoration>(Chair);
			Hold(Chair, 2);
			StandIn.SetMousePosition(new Vector3(2f, 1.5f, 0));
			StandIn.RunFrames(2);
			// The preview is found by name among the held item's renderers and is expected to be
			// white at 60% alpha before the click.
			var preview = Player.UseItem.GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "Decoration Preview");
			Assert.Equal(new Color(1, 1, 1, 0.6f), preview.color);
			ClickAt(2f, 1.5f);
			NoExceptions();
			Assert.Equal(1, Inv.GetAmount(Chair));
			// Mouse position (2, 1.5) is expected to put the chair at sub tile (9, 6, 0), and one
			// of the two chairs stays in the inventory.
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(9, 6, 0), out Decoration chair));
			Assert.Equal(Chair, chair.id);

			Placeable<Fence>(FencePiece, "leftConnector", "rightConnector", "topConnector", "bottomConnector");
			Hold(FencePiece, 2, 2);
			// Clicks at x -1 and 0 are expected to put pieces at sub tiles x -9 and -3, six apart
			// or one piece wide, so they touch.
			ClickAt(-1f, 0f);
			ClickAt(0f, 0f);
			Placeable<FenceGate>(Gate, "closedNorthSouth", "openNorthSouth", "closedEastWest", "openEastWest");
			Hold(Gate, 1, 3);
			// The gate at (-1, 1.5) is expected at (-9, 6), right above the left fence.
			ClickAt(-1f, 1.5f);
			StandIn.RunFrames(10);
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(-9, 0, 0), out Fence left));
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(-3, 0, 0), out Fence right));
			// Each fence is expected to show only the connector facing the other, and the gate
			// above turns on no top connector.
			Assert.Equal(new[] { "rightConnector" }, Connectors(left));
			Assert.Equal(new[] { "leftConnector" }, Connectors(right));
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(-9, 6, 0), out FenceGate gate));
			var sent = new List<byte[]>();
			// The handler is added before Interact so the one meta update the gate sends is
			// caught.
			GameManager.onDecorationMetaUpdated += (at, scene, meta) => sent.Add(meta);
			gate.Interact(0);
			NoExceptions();
			Assert.True(Decoration.DeserializeMeta(sent.Single(), out FenceGateData data) && data.open);
			Assert.True(gate.transform.Find("openNorthSouth").gameObject.activeSelf);
		}

		[Fact]
		public void ADecorationMadeForTablesStandsOnTheTableOneLayerUp()
		{
			// The chair id is used here for a table whose surface is 6 by 6.
			Placeable<Table>(Chair).GetComponent<Table>().tableSize = new Vector2Int(6, 6);
			Hold(Chair, 1);
			ClickAt(2f, 1.5f);
			Placeable<Decoration>(Lamp).placeableOnTables = true;
			Hold(Lamp, 1, 2);
			// The same click with the table-ready lamp is expected to put it on layer 1, on top of
			// the table.
			ClickAt(2f, 1.5f);
			NoExceptions();
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(9, 6, 0), out Table table));
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(9, 6, 1), out Decoration onTable));
			Assert.Equal(Lamp, onTable.id);
			Assert.Equal(0, Inv.GetAmount(Lamp));
		}

		[Fact]
		public void ADecorationPrePlacedInTheSceneRegistersOnTheSubTilesOfItsTransform()
		{
			var go = new GameObject("Bench");
			go.transform.SetParent(Make<Transform>("Pre-Placed"), false);
			// The bench is parented under "Pre-Placed" at (2, 2) and covers 12 by 6 sub tiles.
			go.transform.position = new Vector3(2, 2, 0);
			var decoration = go.AddComponent<Decoration>();
			decoration.size = new Vector2Int(12, 6);
			StandIn.Step();
			// The step and then LoadDecorations register the bench.
			GameSave.Instance.LoadDecorations();
			NoExceptions();
			Assert.Equal(new Vector3Int(12, 8, 0), decoration.Position);
			// (23, 13) is Position plus size minus one on each axis, (12+12-1, 8+6-1), the last
			// sub tile the bench covers.
			Assert.True(GameManager.Instance.TryGetObjectSubTile(new Vector3Int(23, 13, 0), out Decoration found) && found == decoration);
		}

		/// <summary>
		/// The house kit ids, and the scene indices of the three house tiers.
		/// </summary>
		const int HouseKit = 10100, Tier2Kit = 10110, Tier1Scene = 20, Tier2Scene = 21, Tier3Scene = 22;

		PlayerHouse PlaceHouse()
		{
			var npcs = new GameObject("NPCManager");
			npcs.SetActive(false);
			Set(npcs.AddComponent<NPCManager>(), "_npcPrefabs", new List<NPCAI>());
			npcs.SetActive(true);
			// Maps each tier's house scene name to its scene index.
			Make<SceneSettingsManager>("SceneSettings").sceneIndexDictionary = new Dictionary<string, int> { { "Tier1House0", Tier1Scene }, { "Tier2House0", Tier2Scene }, { "Tier3House0", Tier3Scene } };
			var house = Placeable<PlayerHouse>(HouseKit);
			// Four graphics children, Tier0 to Tier3; one per tier is expected to be active.
			Set(house, "_builtHouseGraphics", Enumerable.Range(0, 4).Select(i => Make<Transform>("Tier" + i, house.transform).gameObject).ToArray());
			Set(house, "_portal", Make<ScenePortalSpot>("Door", house.transform));
			// The house is placed at sub tile (6, 0, 0) and the returned decoration is cast to
			// PlayerHouse.
			return (PlayerHouse)GameManager.Instance.SetDecorationSubTile(new Vector3Int(6, 0, 0), HouseKit);
		}

		void UpgradeKit(int id, int tier)
		{
			var kit = Make<Transform>("UpgradeKit" + tier, Prefabs);
			Make<SpriteRenderer>("Selection", kit);
			var upgrade = kit.gameObject.AddComponent<HouseUpgrade>();
			// The tier this kit upgrades the house to.
			Set(upgrade, "houseTier", tier);
			ItemDatabase.GetItemData(id).useItem = upgrade;
		}

		// the house, its upgrades, wallpaper and repairable buildings
		[Fact]
		public void ATier1HouseRefusesTier3ThenAnUpgradeKitMakesItTier2AndMovesItsFurnitureToTheTier2House()
		{
			PlayerHouse house = PlaceHouse();
			Placeable<Decoration>(Chair);
			// A chair placed inside the tier 1 house scene, to check that furniture moves with the
			// upgrade.
			GameManager.Instance.SetDecorationSubTile(new Vector3Int(10, 200, 0), Chair, Tier1Scene);
			// Tier 3 is refused with a dialogue line; choosing "Okay." closes it.
			Assert.False(house.Upgrade(3));
			Assert.Equal("You must upgrade to a tier 2 house first!", WaitForLine());
			Choose("Okay.");
			UpgradeKit(Tier2Kit, 2);
			var sent = new List<byte[]>();
			GameManager.onDecorationMetaUpdated += (at, scene, meta) => sent.Add(meta);
			Hold(Tier2Kit, 1, 2);
			// A click on the house at (1.5, 0.3) uses the kit.
			ClickAt(1.5f, 0.3f);
			NoExceptions();
			Assert.Equal(0, Inv.GetAmount(Tier2Kit));
			// Exactly one meta update is expected, and it must decode to tier 2.
			Assert.True(Decoration.DeserializeMeta(sent.Single(), out HouseData data) && data.tier == 2);
			Assert.Equal(new[] { "Tier2" }, house.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("Tier")).Select(t => t.name));
			// The portal's target scene is read by reflection because the field is not public.
			Assert.Equal("Tier2House0", typeof(ScenePortalSpot).GetField("sceneToLoadString", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(house.GetComponentInChildren<ScenePortalSpot>()));
			Assert.True(GameSave.Instance.GetProgressBoolWorld("Tier2House"));
			// The chair is expected in the tier 2 scene at key (292, 68, 0).
			Assert.Equal(Chair, GameSave.Instance.CurrentWorld.decorations[Tier2Scene][new ZeroFormatter.KeyTuple<ushort, ushort, sbyte>(292, 68, 0)].id);
		}

		[Fact]
		public void AWallTakesTheHeldWallpaperAndARepairSignTakes8000CoinsToUnlockItsBuilding()
		{
			var wall = Make<Wall>("Wall");
			Set(wall, "setToPlayerWallpaper", true);
			Set(wall, "spriteRenderers", new List<SpriteRenderer> { Make<SpriteRenderer>("Paper", wall.transform) });
			wall.Initialize();
			Assert.Equal("Plain Wallpaper", wall.GetComponentInChildren<SpriteRenderer>().sprite.name);
			Hold(9601, 1, 2);
			wall.Interact(0);
			// The held wallpaper id is stored under "WallPaper" plus the active scene index.
			Assert.Equal(9601, GameSave.Instance.GetProgressIntWorld("WallPaper" + ScenePortalManager.ActiveSceneIndex));
			Assert.Equal("Striped Wallpaper", wall.GetComponentInChildren<SpriteRenderer>().sprite.name);

			var building = Make<RepairableBuilding>("Mill");
			var token = ScriptableObject.CreateInstance<Progress>();
			token.progressID = "MillRepaired";
			Set(building, "progressToken", token);
			Set(building, "lockedObjects", Make<Transform>("Ruin", building.transform).gameObject);
			Set(building, "unlockedObjects", Make<Transform>("Mill", building.transform).gameObject);
			building.Initialize();
			var sign = Make<RepairSign>("Sign");
			Set(sign, "repairableBuilding", building);
			// An empty list of required items means only coins pay for the repair.
			Set(sign, "requiredItems", new List<ItemInfo>());
			Set(sign, "text", "Repair the mill?");
			// 8500 coins less the 8000 repair price leaves 500.
			Coins = 8500;
			sign.Interact(0);
			Assert.Equal("Repair the mill?", WaitForLine());
			Choose("Repair");
			NoExceptions();
			Assert.Equal(500, Coins);
			Assert.True(GameSave.Instance.GetProgressBoolWorld("MillRepaired"));
			Assert.Equal(new[] { "Mill" }, building.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
		}

		// small interactables (record player, present, mine lock and gate, fountain, sign, trampoline and jump zones, the wish jar, the stove)
		[Fact]
		public void TheFountainRaisesManaByFiveOnlyOnTheFirstTouch()
		{
			var go = new GameObject("Fountain");
			// The fountain object stays inactive until its Graphics child exists.
			go.SetActive(false);
			Make<Transform>("Graphics", go.transform);
			var fountain = go.AddComponent<EliosFountain>();
			go.SetActive(true);
			fountain.progress = ScriptableObject.CreateInstance<Progress>();
			fountain.progress.progressID = "EliosFountain";
			float mana = Player.MaxMana;
			fountain.Interact(0);
			// The second Interact must not add mana again, so only one +5 notice is expected.
			fountain.Interact(0);
			NoExceptions();
			Assert.Equal(mana + 5, Player.MaxMana);
			Assert.False(fountain.InteractionPoint.canInteract);
			Assert.Equal(new[] { "+5 Mana" }, NotificationStack.Instance.GetComponentsInChildren<Notification>().Select(n => n.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
		}

		/// <summary>
		/// The text of each notification now on screen.
		/// </summary>
		string[] Notices => NotificationStack.Instance.GetComponentsInChildren<Notification>().Select(n => n.GetComponentInChildren<TMPro.TextMeshProUGUI>().text).ToArray();

		[Fact]
		public void ARecordPlayerAsksForARecordThenPlaysTheHeldOne()
		{
			var prefab = Placeable<RecordPlayer>(10540);
			Make<Animator>("Graphics", prefab.transform);
			var player = (RecordPlayer)GameManager.Instance.SetDecorationSubTile(new Vector3Int(12, 0, 0), 10540);
			var other = (RecordPlayer)GameManager.Instance.SetDecorationSubTile(new Vector3Int(24, 0, 0), 10540);
			// Key 5 selects slot 4, which is empty, so the first Interact has no record in hand.
			Press(KeyCode.Alpha5);
			player.Interact(0);
			Assert.Equal(new[] { "Requires a record to play!" }, Notices);
			Hold(9800, 1, 2);
			player.Interact(0);
			StandIn.Step();
			NoExceptions();
			Assert.Equal(1, player.Graphics.GetComponent<Animator>().GetInteger("Animation"));
			// Only the record player that was used is expected to animate.
			Assert.Equal(0, other.Graphics.GetComponent<Animator>().GetInteger("Animation"));
			Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip && a.clip.name == "Farm Song" && a.isPlaying);
			Assert.Equal("Stop", player.InteractionPoint.interactionText[0]);
		}

		[Fact]
		public void ThePresentGivesAPickaxeAndAnAxeOnceAndIsGoneAfterwards()
		{
			var present = Make<Present>("Present");
			StandIn.Step();
			present.Interact(0);
			Assert.Equal("You receive an <color=#39CCFF>Pickaxe</color> and a <color=#39CCFF>Axe</color>!", WaitForLine());
			present.Interact(0);
			present.EndInteract(0);
			StandIn.Step();
			NoExceptions();
			Assert.Equal((1, 1), (Inv.GetAmount(3301), Inv.GetAmount(3101)));
			Assert.False(present);
			// A new present is expected to destroy itself within a step, since the gift was
			// already given.
			var again = Make<Present>("Present");
			StandIn.Step();
			Assert.False(again);
		}

		[Fact]
		public void ARustyKeyOpensTheMineGateForTheDayAndTheTierKeyForGood()
		{
			var mines = Make<MineGenerator2>("Mines");
			// The gate stands at tier 12; minesUnlock11 marks the tier before it as unlocked.
			mines.tier = 12;
			var gate = Make<Transform>("Gate");
			Make<Transform>("Graphics", gate);
			var wall = gate.gameObject.AddComponent<BoxCollider2D>();
			var mineGate = gate.gameObject.AddComponent<MineGate>();
			var mineLock = Make<MineLock>("Lock");
			Set(mineLock, "mineGate", mineGate);
			mineLock.Initialize();
			mineGate.Initialize();
			Inv.AddItem(1250, 1);
			Inv.AddItem(1252, 1);
			GameSave.Instance.SetProgressBoolWorld("minesUnlock11", true);
			mineLock.Interact(0);
			Assert.Equal("Insert a <color=#39CCFF>Mine Key</color> to unlock for this day only. Insert a <color=#39CCFF>Copper Mine Key</color> to unlock permanently.", WaitForLine());
			Choose("Use <color=#39CCFF>Mine Key");
			Assert.False(wall.enabled);
			Assert.True(GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp12"));
			// Clearing temporary unlocks and initializing the gate again is expected to close it.
			MineGenerator2.RemoveTempUnlocks();
			mineGate.Initialize();
			Assert.True(wall.enabled);
			mineLock.Interact(0);
			WaitForLine();
			Choose("Use <color=#39CCFF>Copper Mine Key");
			NoExceptions();
			Assert.False(wall.enabled);
			Assert.True(GameSave.Instance.GetProgressBoolWorld("minesUnlock12"));
			// Both keys are expected to be used up.
			Assert.Equal((0, 0), (Inv.GetAmount(1250), Inv.GetAmount(1252)));
			// A one-day unlock deeper than tier 20 ends with the night too.
			mines.tier = 25;
			mineGate.Initialize();
			Inv.AddItem(1250, 1);
			mineLock.Interact(0);
			WaitForLine();
			Choose("Use <color=#39CCFF>Mine Key");
			Assert.False(wall.enabled);
			MineGenerator2.RemoveTempUnlocks();
			mineGate.Initialize();
			Assert.True(wall.enabled);
			// The tier 25 one-day unlock is expected to be cleared too.
			Assert.False(GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp25"));
		}

		[Fact]
		public void ATrampolineBouncesThePlayerHigherOnEveryLandingAndAJumpZoneHoldsThePlayerWhileInside()
		{
			var trampoline = Make<BoxCollider2D>("Trampoline");
			trampoline.isTrigger = true;
			trampoline.size = new Vector2(2, 2);
			trampoline.transform.position = new Vector3(5, 0, 0);
			trampoline.gameObject.AddComponent<Trampoline>();
			var zone = Make<BoxCollider2D>("JumpZone");
			zone.isTrigger = true;
			zone.transform.position = new Vector3(-5, 0, 0);
			zone.gameObject.AddComponent<JumpZone>();
			Player.SetPosition(new Vector2(5, 0));
			StandIn.RunFrames(3);
			// Jumping on the trampoline; finding one jump multiplier while the player is still
			// airborne means the player bounced.
			Press(KeyCode.Space);
			Assert.False(Player.Grounded);
			Assert.True(StandIn.RunUntil(() => Player.jumpMultipliers.Count == 1, 5f));
			Assert.False(Player.Grounded);
			Player.SetPosition(new Vector2(-5, 0));
			StandIn.RunFrames(3);
			// Inside the jump zone the player is expected to land, with multipliers cleared.
			Assert.True(StandIn.RunUntil(() => Player.Grounded, 5f));
			StandIn.Step();
			NoExceptions();
			Assert.Empty(Player.jumpMultipliers);
			Assert.True(Player.InJumpZone);
			// Leaving the zone is expected to clear InJumpZone.
			Player.SetPosition(new Vector2(0, 0));
			StandIn.RunFrames(3);
			Assert.False(Player.InJumpZone);
		}

		[Fact]
		public void ASignShowsItsBubbleAQuarterSecondAfterBeingTargetedAndHidesItAfterwards()
		{
			var sign = Wired<Sign>("Sign");
			GameObject bubble = sign.transform.Find("chatBubble").gameObject;
			sign.Target();
			Assert.False(bubble.activeSelf);
			// The bubble is hidden right after Target and shown after 20 frames, then at full
			// scale 20 frames later.
			StandIn.RunFrames(20);
			Assert.True(bubble.activeSelf);
			StandIn.RunFrames(20);
			Assert.Equal(Vector3.one, bubble.transform.localScale);
			sign.UnTarget();
			// After UnTarget, 40 frames are expected to hide the bubble.
			StandIn.RunFrames(40);
			NoExceptions();
			Assert.False(bubble.activeSelf);
		}

		[Fact]
		public void TheStoveAnimationFollowsTheQEAndRKeys()
		{
			var stove = Make<Animator>("Stove");
			stove.gameObject.AddComponent<Stove>();
			Press(KeyCode.E);
			Assert.Equal(1, stove.GetInteger("Animation"));
			Press(KeyCode.R);
			Assert.Equal(2, stove.GetInteger("Animation"));
			Press(KeyCode.Q);
			NoExceptions();
			Assert.Equal(0, stove.GetInteger("Animation"));
		}

		[Fact]
		public void TheWishJarSendsAStarUpAndFadesTheScreen()
		{
			Make<Light>("GlobalLight");
			Make<SceneSettingsManager>("SceneSettings");
			Wired<ScenePortalManager>("ScenePortalManager");
			// The day cycle is turned off so it does not run during the wish.
			DayCycle.Instance.enabled = false;
			var jar = Make<Transform>("WishJar", Prefabs);
			Make<Animator>("Jar", jar);
			var wish = jar.gameObject.AddComponent<Wish>();
			var clip = ScriptableObject.CreateInstance<AnimationClip>();
			Set(clip, "_frameRate", 10f);
			// Fifteen frames at 10 per second make a 1.5 second jar clip.
			Set(clip, "_frames", Enumerable.Repeat<Sprite>(null, 15).ToList());
			Set(wish, "_wishJarAnimation", clip);
			Set(wish, "_wishStarPrefab", Make<SpriteRenderer>("Star", Prefabs).gameObject);
			Set(wish, "_screenFadeColor", Color.white);
			ItemDatabase.GetItemData(9900).useItem = wish;
			Hold(9900, 1, 2);
			// Holding item 9900 is expected to show the wish bottle UI.
			Assert.True(UIHandler.Instance.transform.Find("_wishBottle").gameObject.activeSelf);
			ClickAt(1f, 0f);
			Assert.True(Player.UseItem.GetComponent<Wish>().Wishing);
			// A star is expected within 2 seconds and the wish is expected to end within 5
			// seconds.
			Assert.True(StandIn.RunUntil(() => Object.FindObjectsOfType<SpriteRenderer>().Any(r => r.name.StartsWith("Star")), 2f));
			Assert.True(StandIn.RunUntil(() => !Player.UseItem.GetComponent<Wish>().Wishing, 5f));
			// Sixty more frames are given, after which no star may remain.
			StandIn.RunFrames(60);
			NoExceptions();
			Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name.StartsWith("Star"));
		}
	}
}
