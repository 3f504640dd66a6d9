/*
 * Spawns random foliage, ocean forageables, chests and trees into scenes by mixing Perlin noise
 * with plain random draws. Each pass draws a fresh seed per scene and offsets the noise input by
 * it, so every tile of a scene shares one noise field but runs differ. Data tiles are converted to
 * sub-tile positions by multiplying by 6 before SetDecorationSubTile. SpawnInitialFoliage runs
 * once per world, guarded by a progress flag. SpawnForageablesOvernight walks every data tile of
 * every scene that has a tile map, while the initial ocean and tree passes scan fixed tile ranges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using ZeroFormatter;

namespace Wish {
public class FoliageManager : SingletonBehaviour<FoliageManager> {
	/// <summary>
	/// _foliage feeds the farm foliage pass, _initialOceanForageables the first ocean fill and
	/// _oceanForageables the overnight ocean spawn. A draw that is not a Placeable skips that spot.
	/// </summary>
	[SerializeField] private RandomArray _foliage = null;
	[SerializeField] private RandomArray _initialOceanForageables = null;
	[SerializeField] private RandomArray _oceanForageables = null;

	public void SpawnInitialFoliage() {
		// Once the world flag is set, later calls return at once. It is set only after a farm
		// scene has actually been filled.
		if (GameSave.Instance.GetProgressBoolWorld("SetFoliage")) return;
		// Returns without setting the flag when the active scene has no settings or is not a farm,
		// so a later call from a farm scene can still run.
		if (!SceneSettingsManager.Instance.sceneDictionary.TryGetValue((int)ScenePortalManager.ActiveSceneIndex, out SceneSettings setting) || setting.mapType != MapType.Farm) return;

		float seed = Random.Range(-1000f, 1000f);
		// Each data tile covers a 6 by 6 block of sub-tiles. For example, data tile (2,3) with x=1
		// and y=4 gives sub-tile (13,22).
		foreach (Vector2Int position in setting.dataTileMap.Keys) {
			for (int x = 0; x < 6; x++) {
				for (int y = 0; y < 6; y++) {
					// A new item is drawn for every sub-tile, so one block can mix foliage kinds.
					if ((_foliage.RandomItem().useItem as Placeable) is not Placeable foliage) continue;
				
					Vector3Int pos = new Vector3Int((position.x * 6) + x, position.y * 6 + y, 0);
					// A sub-tile gets foliage when a threshold drawn from 0.55 to 1.3 is below the
					// larger of the noise and a scatter draw from 0 to 0.63, and the item's size
					// fits there. Noise 0.8, for example, beats any threshold under 0.8. The
					// scatter term alone can win only for thresholds under 0.63.
					if (Random.Range(0.55f, 1.3f) < Mathf.Max(Mathf.PerlinNoise(pos.x / 96f + seed / 3.13f, pos.y / 64f + seed), Random.Range(0f, 0.63f)) && GameManager.Instance.CanPlaceFoliageSubTile(pos, foliage.Decoration.size))
						GameManager.Instance.SetDecorationSubTile(pos, foliage._itemData.id, new byte[0]);

				}
			}
		}

		GameSave.Instance.SetProgressBoolWorld("SetFoliage", true);
	}

	void UpdateDataTileOvernightForageables(Vector2Int position, SerializedDataTile dataTile, int scene, float seed, SceneSettings sceneSettings) {
		// One ocean item is drawn before the switch on every call. If it is not a Placeable, the
		// tile gets neither forage nor chest this night.
		if ((_oceanForageables.RandomItem().useItem as Placeable) is not Placeable foliage) return;
							
		Vector3Int pos = new Vector3Int(position.x, position.y, 0);

		switch (dataTile.forageType) {
			case ForageType.Ocean:
				// Chance is 0.045 times noise minus 0.0075. Noise 0.5 gives a test of value <
				// 0.015, and noise below about 0.167 never spawns. The item goes on the corner
				// sub-tile of the data tile.
				if (Random.value + 0.0075f < 0.045f * Mathf.PerlinNoise(position.x / 32f + seed / 3.13f, position.y / 32f + seed)) {
					GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), foliage._itemData.id, scene);
				}

				break;
			case ForageType.TreasureChest:
				// Fixed 8% chance per night to place item 2105, with no noise and no placement
				// check.
				if (Random.value < 0.08f) {
					GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), 2105, scene);
				}

				break;
			case ForageType.OceanTreasureChest:
				// Same placement as the chest case above, at a 2.5% chance.
				if (Random.value < 0.025f) 
					GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), 2105, scene);

				break;
		}
	}

	/// <summary>
	/// Both tree types use the same test: chance is treeRespawnRate scaled by noise on a 16-tile
	/// scale. TileManager must also report no tile or farming tile at that position, and each new
	/// tree is saved with all TreeSaveData flags false.
	/// </summary>
	void UpdateDataTileOvernightTrees(Vector2Int position, SerializedDataTile dataTile, int scene, float seed, SceneSettings sceneSettings) {
		Vector3Int pos = new Vector3Int(position.x, position.y, 0);
		switch (dataTile.treeType) {
			case TreeType.NelvariTree:
				if (Random.value < sceneSettings.treeRespawnRate * Mathf.PerlinNoise(pos.x / 16f + seed / 3.13f, pos.y / 16f + seed) && !TileManager.Instance.HasTileOrFarmingTile(position, (byte)scene)) {
					GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), 16301, scene,
						ZeroFormatterSerializer.Serialize(new TreeSaveData() { fallen = false, cobweb = false, mushroom = false}));
				}

				break;
			case TreeType.Oak:
				if (Random.value < sceneSettings.treeRespawnRate * Mathf.PerlinNoise(pos.x / 16f + seed / 3.13f, pos.y / 16f + seed) && !TileManager.Instance.HasTileOrFarmingTile(position, (byte)scene)) {
					GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), 16300, scene,
						ZeroFormatterSerializer.Serialize(new TreeSaveData() { fallen = false, cobweb = false, mushroom = false }));
				}

				break;
		}
	}
	
	void InitializeDataTile(Vector2Int position, SerializedDataTile dataTile, int scene, float seed, SceneSettings sceneSettings) {
	}
	
	void UpdateDataTileOvernight(Vector2Int position, SerializedDataTile dataTile, int scene, float seed, SceneSettings sceneSettings) {
		// Ocean forage runs only in scenes flagged for it, while tree respawn runs for every tile.
		// Forage is therefore handled before trees on the same tile.
		if (sceneSettings.hasOceanForageables) UpdateDataTileOvernightForageables(position, dataTile, scene, seed, sceneSettings);
		UpdateDataTileOvernightTrees(position, dataTile, scene, seed, sceneSettings);
	}

	public void SpawnForageablesOvernight() {
		// Scenes without a data tile map are skipped. Each remaining scene gets one seed shared by
		// all of its tiles.
		foreach (KeyValuePair<int, SceneSettings> setting in SceneSettingsManager.Instance.sceneDictionary) {
			if (setting.Value.dataTileMap == null) continue;
			
			float seed = Random.Range(-1000f, 1000f);
			foreach (KeyValuePair<Vector2Int, SerializedDataTile> tile in setting.Value.dataTileMap) {
				UpdateDataTileOvernight(tile.Key, tile.Value, setting.Key, seed, setting.Value);
			}
		}
	}
	
	public void SpawnInitialForageables2() {
		foreach (KeyValuePair<int, SceneSettings> setting in SceneSettingsManager.Instance.sceneDictionary) {
			if (!setting.Value.hasOceanForageables) continue;
			if (setting.Value.dataTileMap == null) return;

			float seed = Random.Range(-1000f, 1000f);
			foreach (KeyValuePair<Vector2Int, SerializedDataTile> tile in setting.Value.dataTileMap) {
				InitializeDataTile(tile.Key, tile.Value, setting.Key, seed, setting.Value);
			}
		}
	}

	/// <summary>
	/// Fills every scene flagged for ocean forageables over tiles x 25–332 and y 8–332, independent
	/// of any data tile map.
	/// </summary>
	public void SpawnInitialForageables() {
		foreach (KeyValuePair<int, SceneSettings> setting in SceneSettingsManager.Instance.sceneDictionary) {
			if (!setting.Value.hasOceanForageables) continue;
				
			float seed = Random.Range(-1000f, 1000f);
			for (int tileX = 25; tileX < 333; tileX++) {
				for (int tileY = 8; tileY < 333; tileY++) {
					if ((_initialOceanForageables.RandomItem().useItem as Placeable) is not Placeable foliage) continue;

					Vector3Int pos = new Vector3Int(tileX, tileY, 0);
					// Chance is 0.225 times noise minus 0.015, so noise 0.6 gives 0.12 and noise
					// below about 0.067 never spawns. CanSpawnForage must also allow ocean forage
					// on that tile in that scene.
					if (Random.value + 0.015f < 0.225f * Mathf.PerlinNoise(tileX / 32f + seed / 3.13f, tileY / 32f + seed) && GameManager.Instance.CanSpawnForage(new Vector2Int(pos.x, pos.y), ForageType.Ocean, setting.Key))
						GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), foliage._itemData.id, setting.Key);
				}
			}
		}
	}
	
	public void InitializeFoliage() {
	}

	public void SpawnInitialTrees() {
		foreach (KeyValuePair<int, SceneSettings> setting in SceneSettingsManager.Instance.sceneDictionary) {
			float seed = Random.Range(-1000f, 1000f);
			SceneSettings sceneData = setting.Value;
			int scene = setting.Key;
			for (int tileX = 25; tileX < 500; tileX++) {
				for (int tileY = 8; tileY < 500; tileY++) {
					Vector3Int pos = new Vector3Int(tileX, tileY, 0);
					// Only tiles with both coordinates odd are candidates, so trees start at least
					// two tiles apart across x 25–499 and y 8–499.
					if (tileX % 2 == 0 || tileY % 2 == 0) continue;
						
					// A rate of 1 or more skips the noise and tries every candidate. Otherwise the
					// chance is the rate times noise.
					if (sceneData.treeInitialSpawnRate >= 1 || Random.value < sceneData.treeInitialSpawnRate * Mathf.PerlinNoise(tileX / 16f + seed / 3.13f, tileY / 16f + seed)) {
						// Oak is tried first, and Nelvari only when oak cannot go there. The oak
						// call passes four extra flags that the Nelvari call leaves at their
						// defaults.
						if (GameManager.Instance.CanSpawnTree(new Vector2Int(pos.x, pos.y), TreeType.Oak, scene)) {
							GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), 16300, scene,
								ZeroFormatterSerializer.Serialize(new TreeSaveData() { fallen = false, cobweb = false, mushroom = false}), true, true, false, false);
						} else if (GameManager.Instance.CanSpawnTree(new Vector2Int(pos.x, pos.y), TreeType.NelvariTree, scene)) {
							GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, pos.z), 16301, scene,
								ZeroFormatterSerializer.Serialize(new TreeSaveData() { fallen = false, cobweb = false, mushroom = false}));
						}
					}
				}
			}
		}
	}
}
}
