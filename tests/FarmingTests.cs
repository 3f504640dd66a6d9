/*
 * Drives farming through the game's tile calls and simulated input, then checks tiles, save data,
 * inventory counts and Farming experience. The four tests cover tilling in the rain and laying a
 * floor tile, planting, fertilising and growing a seed, using and refilling the watering can, and
 * cutting a ripe crop and pricing its produce. The constructor makes it day, gives the
 * fertilised-crop particle prefab an object and stands the player on plot (5,5). Items that act
 * when clicked get their use-item objects built and wired by reflection before HoldItem puts them
 * in a hotbar slot. Click then plays one left click on the tile under the mouse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	/// <summary>The farm's ground (farmable 0..19 x 0..19), the player standing on plot (5,5).</summary>
	public class FarmingTests : WorldTest
	{
		static readonly Vector2Int Plot = new Vector2Int(5, 5);
		/// <summary>
		/// Crops sit in sub-tile coordinates, six to a tile, so plot (5,5) maps to (30,30). The
		/// crops here are 6x6 and fill exactly that tile.
		/// </summary>
		static readonly Vector3Int CropSpot = new Vector3Int(30, 30, 0);
		static TileManager Tiles => TileManager.Instance;
		/// <summary>
		/// This is read on each use, so it follows the active scene. The tile and save calls below
		/// key farming state by plot and this index.
		/// </summary>
		static short Scene => ScenePortalManager.ActiveSceneIndex;

		public FarmingTests()
		{
			MakeDay();
			// The particle object must exist before any test fertilises a crop.
			Prefabs.Instance.fertilizedParticles = Particle();
			// This is the centre of plot (5,5), so the player stands on the tile the tests farm.
			Player.transform.position = new Vector3(5.5f, 5.5f);
		}

		/// <summary>The seed item's use item and the crop it plants, as their prefabs hold them.</summary>
		void MakeSeeds()
		{
			// Item 12000 is the seed and 12001 the produce; the planting and harvest tests check
			// pickups and inventory by these ids.
			var seed = (SeedData)ItemDatabase.GetItemData(12000);
			var crop = Make<Crop>("Crop", Hold);
			Make<MeshGenerator>("Graphics", crop.transform).gameObject.AddComponent<MeshRenderer>();
			var stage = Make<MeshGenerator>("Stage", crop.transform);
			stage.gameObject.AddComponent<MeshRenderer>();
			// 6x6 sub-tiles is one whole tile.
			crop.size = new Vector2Int(6, 6);
			Set(crop, "_growthStage", stage);
			Set(crop, "_shadow", Make<Transform>("Shadow", crop.transform).gameObject);
			Set(crop, "_seedItem", seed);
			Set(crop, "_cropItem", ItemDatabase.GetItemData(12001));
			var seeds = Make<Seeds>("Seeds", Hold);
			Set(seeds, "_crop", crop);
			Set(seeds, "_selection", Make<SpriteRenderer>("Selection", seeds.transform).gameObject);
			Set(seeds, "_seedItem", seed);
			// Pointing the seed item at the wired Seeds object is what the planting test then
			// holds and clicks with.
			seed.useItem = seeds;
		}

		/// <summary>Puts the item in a hotbar slot, picks that slot with its number key and points the mouse at a tile.</summary>
		void HoldItem(int id, int amount, int slot, Vector2Int at)
		{
			Inv.AddItem(id, amount, slot);
			// The number keys count up from Alpha1, so slot 5 is picked with key Alpha6.
			Press(KeyCode.Alpha1 + slot);
			// The y is scaled by √2 so the pointer lands on the tile's centre; for (5,5) the point
			// is (5.5, about 7.78).
			StandIn.SetMousePosition(new Vector3(at.x + 0.5f, (at.y + 0.5f) * Mathf.Sqrt(2f)));
			// Two frames let the slot change and the pointer position be read before a click.
			StandIn.RunFrames(2);
		}

		static void Click()
		{
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			// Thirty frames give the use animation and its effect time to finish before the test
			// asserts.
			StandIn.RunFrames(30);
		}

		static float FarmingExp => GameSave.CurrentCharacter.Professions[ProfessionType.Farming].experience;

		/// <summary>
		/// Stage and fertiliser live in the crop's private save data, read here by reflection.
		/// </summary>
		static CropSaveData Data(Crop crop) => (CropSaveData)Field(crop, "data");

		void Till(Vector2Int plot)
		{
			// Farm marks the plot farmable first and Hoe then hoes it; the first test records
			// exactly this order of events.
			Tiles.Farm(plot);
			Tiles.Hoe(plot, Scene);
		}

		// till the ground and lay floor tiles
		[Fact]
		public void HoeingInTheRainWatersThePlotAndAFloorTileReplacesTheOldOneForItsItem()
		{
			var events = new List<byte>();
			// This records only the byte each onFarm event carries.
			UnityEngine.Events.UnityAction<Vector2Int, short, byte> record = (p, s, b) => events.Add(b);
			TileManager.onFarm += record;
			DayCycle.Instance.SetToRaining(true);
			Till(Plot);
			TileManager.onFarm -= record;
			// In the rain, tilling raises three events: farmable, hoed, then watered.
			Assert.Equal(new byte[] { 1, 2, 3 }, events);
			Assert.True(Tiles.IsWatered(Plot));
			Assert.Equal(FarmingTileInfo.Watered, GameSave.Instance.GetFarmingInfo(Plot, Scene));
			// destroying the same plot in another scene leaves this scene's save as it is
			Tiles.DestroyFarmingTile(Plot, (short)(Scene + 1));
			Assert.Equal(FarmingTileInfo.Watered, GameSave.Instance.GetFarmingInfo(Plot, Scene));
			// another player applies the event's byte as the tile's state (NetworkPlayer casts it)
			Assert.Equal(new[] { FarmingTileInfo.Farmable, FarmingTileInfo.Hoed, FarmingTileInfo.Watered }, events.Select(b => (FarmingTileInfo)b));

			var floor = Make<TilePlaceable>("Stone Floor", Hold);
			Set(floor, "_selection", Make<SpriteRenderer>("Selection", floor.transform).gameObject);
			Set(floor, "_tileItem", ItemDatabase.GetItemData(17001));
			// The placeable lays tile type 2 over the type-1 tile set at (6,4) below.
			Set(floor, "tileInfo", (TileInfo)2);
			ItemDatabase.GetItemData(17001).useItem = floor;
			var spot = new Vector2Int(6, 4);
			Tiles.SetTile(spot, Scene, (TileInfo)1);
			// Three floor items go in slot 5, so one placement leaves 2.
			HoldItem(17001, 3, 5, spot);
			Click();
			Assert.Equal((TileInfo)2, Tiles.GetTileInfo(spot));
			Assert.Equal(2, Inv.GetAmount(17001));
			// the old tile's item pops out beside the player, who picks it up
			Assert.True(StandIn.RunUntil(() => Inv.GetAmount(17000) == 1, 5f));
			AssertNoExceptions();
		}

		// plant seeds, fertilise and grow crops
		[Fact]
		public void ASeedOnHoedGroundGrowsAStageOnTheThirdWateredDay()
		{
			Till(Plot);
			MakeSeeds();
			var planted = new List<int>();
			UnityEngine.Events.UnityAction<int> record = planted.Add;
			Seeds.onPlant += record;
			HoldItem(12000, 3, 5, Plot);
			Click();
			Seeds.onPlant -= record;
			// Planting on plot (5,5) puts the crop at sub-tile (30,30).
			Assert.True(GameManager.Instance.TryGetObjectSubTile(CropSpot, out Crop crop));
			// Of the three seeds held, one is used.
			Assert.Equal(2, Inv.GetAmount(12000));
			Assert.Equal(new[] { 12000 }, planted);
			Assert.Equal(FertilizerType.None, Data(crop).fertilizerType);
			var fertilizer = Make<Fertilizer>("Fertilizer", Hold);
			Make<SpriteRenderer>("Selection", fertilizer.transform);
			fertilizer.fertilizerType = FertilizerType.Fire1;
			ItemDatabase.GetItemData(12100).useItem = fertilizer;
			// Two fertilisers go in slot 6, so one use leaves 1.
			HoldItem(12100, 2, 6, Plot);
			Click();
			Assert.Equal(FertilizerType.Fire1, Data(crop).fertilizerType);
			Assert.Equal(1, Inv.GetAmount(12100));
			// A second click on a crop that already has fertiliser uses none, so the count stays
			// at 1.
			Click();
			Assert.Equal(1, Inv.GetAmount(12100));
			// The plot is watered on days 1, 2 and 3, with a sleep only after the first two. The
			// stage is still 0 before each watering and reaches 1 right after the third, with no
			// sleep between.
			for (int day = 1; day <= 3; day++)
			{
				Assert.Equal(0, Data(crop).stage);
				Tiles.Water(Plot, Scene);
				if (day < 3) SleepThroughTheNight();
			}
			Assert.Equal(3, DayCycle.Day);
			Assert.Equal(1, Data(crop).stage);
			AssertNoExceptions();
		}

		// water crops and refill the can
		[Fact]
		public void TheCanWatersAPlotForOneUseAndExpAndRefillsAtWater()
		{
			var pond = new Vector2Int(6, 6);
			var map = SceneSettingsManager.Instance.sceneDictionary[Scene].dataTileMap;
			// Tile (6,6) gets water type 1 so the can has water to click on for the refill.
			map[pond] = new SerializedDataTile { waterType = (WaterType)1 };
			Till(Plot);
			MakeTool<WateringCan>(3200);
			var watered = new List<int>();
			UnityEngine.Events.UnityAction<int> record = watered.Add;
			WateringCan.onWater += record;
			HoldItem(3200, 1, 5, Plot);
			Click();
			WateringCan.onWater -= record;
			var can = (WateringCanItem)Player.CurrentItem;
			Assert.True(Tiles.IsWatered(Plot));
			// One watering takes the can from 20 to 19, as the refill back to 20 shows.
			Assert.Equal(19, can.WaterAmount);
			Assert.Equal(1f, FarmingExp);
			Assert.Single(watered);
			// Clicking an already watered plot uses no water.
			Click();
			Assert.Equal(19, can.WaterAmount);
			StandIn.SetMousePosition(new Vector3(pond.x + 0.5f, (pond.y + 0.5f) * Mathf.Sqrt(2f)));
			// Sixty frames let the pointer move reach the tool before the refill click.
			StandIn.RunFrames(60);
			Click();
			Assert.Equal(20, can.WaterAmount);
			AssertNoExceptions();
		}

		// harvest crops and price the produce
		[Fact]
		public void ARipeCropCutWithAScytheDropsItsProduceAndFreesThePlot()
		{
			Till(Plot);
			MakeSeeds();
			// The save data is serialised as the crop stores it: planted on day 1 at stage 2,
			// which the harvest below treats as ripe.
			byte[] ripe = ZeroFormatter.ZeroFormatterSerializer.Serialize(new CropSaveData { dayPlanted = 1, stage = 2, fertilizerType = FertilizerType.None });
			var crop = (Crop)GameManager.Instance.SetDecorationSubTile(CropSpot, 12000, ripe);
			// A pickaxe does not land on the crop; only the scythe does.
			Assert.False(crop.ReceiveDamage(new DamageInfo { hitType = HitType.Pickaxe }).hit);
			Assert.True(crop.ReceiveDamage(new DamageInfo { hitType = HitType.Scythe }).hit);
			StandIn.RunFrames(60);
			Assert.InRange(Object.FindObjectsOfType<Pickup>().Count(p => p.Item.ID() == 12001), 1, 2);
			Assert.Equal(5f, FarmingExp);
			// Unity's destroyed-object check makes the removed crop compare as false.
			Assert.False(crop);
			// The plot can be hoed again once the crop is gone.
			Assert.True(Tiles.IsHoeable(Plot));

			var nodes = GameSave.CurrentCharacter.Professions[ProfessionType.Farming].Nodes;
			// Skill nodes are keyed by the stable hash of their name.
			foreach (string node in new[] { "Farming1c", "Farming3c", "Farming7c" })
				nodes[Utilities.GetStableHashCode(node)] = true;
			// base 12 + 7 + 7 = 26 each, two of them, x1.1
			Assert.Equal(57, new CropItem(12001).SellPrice(2));
			AssertNoExceptions();
		}
	}
}
