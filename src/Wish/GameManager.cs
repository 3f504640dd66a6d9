using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using ZeroFormatter;

namespace Wish
{
	/// <summary>
	/// The world grid of the loaded scene: decorations by sub-tile (6 per tile, z is the layer),
	/// the data tiles that say where things may be farmed, placed and spawned, and the game's mode
	/// flags. Placements and deletions in other scenes go to the save only.
	/// </summary>
	public class GameManager : SingletonBehaviour<GameManager>
	{
		public static bool SceneTransitioning { get; set; }
		public static bool Multiplayer { get; set; }
		public static bool Host { get; set; }
		public static bool Owner => !Multiplayer || Host;
		public static bool ApplicationQuitting { get; private set; }
		public static Transform DecorationContainer { get; private set; }

		public static Action onGameManagerInitialized;
		public static Action<Vector3Int, int, byte, byte[]> onDecorationPlaced;
		public static Action<Vector3Int, Vector2Int, byte> onDecorationDeleted;
		public static Action<Vector3Int, int, byte[]> onDecorationMetaUpdated;

		[SerializeField] private Tilemap _dataLayer;
		[SerializeField] private Sprite _dataTileSprite;
		[SerializeField] private Transform _decorationContainer;
		[SerializeField] private List<GameObject> _ui = new List<GameObject>();

		private readonly Dictionary<Vector3Int, Decoration> _subTiles = new Dictionary<Vector3Int, Decoration>();
		private readonly Dictionary<Vector3Int, Decoration> _decorations = new Dictionary<Vector3Int, Decoration>();
		private readonly Dictionary<Decoration, (Vector3Int, Vector2Int)> _footprints = new Dictionary<Decoration, (Vector3Int, Vector2Int)>();
		private readonly Dictionary<int, Dictionary<Vector2Int, SerializedDataTile>> _dataTiles = new Dictionary<int, Dictionary<Vector2Int, SerializedDataTile>>();

		private static readonly sbyte[] Layers = { (sbyte)Decoration.DecorationLayer.Foreground, (sbyte)Decoration.DecorationLayer.Middleground, (sbyte)Decoration.DecorationLayer.Background };

		public Tilemap dataLayer => _dataLayer;
		public Sprite dataTileSprite => _dataTileSprite;

		/// <summary>
		/// One entry per placed decoration, keyed by its Position.
		/// </summary>
		public List<KeyValuePair<Vector3Int, Decoration>> objects => _decorations.ToList();

		private static int ActiveScene => ScenePortalManager.ActiveSceneIndex;

		private void Awake()
		{
			ApplicationQuitting = false;
			if (!_decorationContainer)
				_decorationContainer = new GameObject("Decorations").transform;
			DecorationContainer = _decorationContainer;
		}

		private void Start()
		{
			onGameManagerInitialized?.Invoke();
		}

		private void OnApplicationQuit()
		{
			ApplicationQuitting = true;
		}

		#region Ground

		/// <summary>
		/// Height of the ground at a world position; the ground of every scene here is flat.
		/// </summary>
		public float Depth(Vector3 position)
		{
			return 0f;
		}

		/// <summary>
		/// Normal of the ground's slope; on flat ground movement keeps its full speed.
		/// </summary>
		public Vector3 Normal(Vector3 position)
		{
			return new Vector3(0f, 0f, 1f);
		}

		private static Vector3 WorldPosition(Vector3Int position, float depth)
		{
			return new Vector3(position.x / 6f, position.y / 6f * Constants.SQRT_TWO + depth, depth);
		}

		/// <summary>
		/// The scene's data tiles: from its settings, or read from the data layer of the loaded scene.
		/// </summary>
		private Dictionary<Vector2Int, SerializedDataTile> DataTiles(int scene)
		{
			if (_dataTiles.TryGetValue(scene, out var map))
				return map;
			map = null;
			if (SceneSettingsManager.Instance && SceneSettingsManager.Instance.sceneDictionary.TryGetValue(scene, out SceneSettings settings)
				&& settings && settings.dataTileMap != null)
			{
				map = settings.dataTileMap;
			}
			else if (scene == ActiveScene && _dataLayer)
			{
				map = new Dictionary<Vector2Int, SerializedDataTile>();
				BoundsInt bounds = _dataLayer.cellBounds;
				TileBase[] tiles = _dataLayer.GetTilesBlock(bounds);
				for (int x = 0; x < bounds.size.x; x++)
				for (int y = 0; y < bounds.size.y; y++)
				{
					if (tiles[x + y * bounds.size.x] is DataTile dt)
						map[new Vector2Int(x, y)] = new SerializedDataTile { farmable = dt.farmable, foliageType = dt.foliageType, forageType = dt.forageType, placementType = dt.placementType, treeType = dt.treeType, waterType = dt.waterType };
				}
			}
			if (map != null)
				_dataTiles[scene] = map;
			return map;
		}

		private bool TryGetDataTile(Vector2Int position, int scene, out SerializedDataTile tile)
		{
			tile = default;
			var map = DataTiles(scene);
			return map != null && map.TryGetValue(position, out tile);
		}

		public bool HasWater(Vector2Int position)
		{
			return TryGetDataTile(position, ActiveScene, out var tile) && !tile.waterType.Equals(default(WaterType));
		}

		public bool IsFarmableDataTile(Vector2Int position)
		{
			return TryGetDataTile(position, ActiveScene, out var tile) && tile.farmable;
		}

		/// <summary>
		/// Ground where decorations can stand: a data tile without water, or anywhere in a scene
		/// that has no data tiles.
		/// </summary>
		private bool IsPlaceableGround(Vector2Int position, int scene)
		{
			if (DataTiles(scene) == null)
				return true;
			return TryGetDataTile(position, scene, out var tile) && tile.waterType.Equals(default(WaterType));
		}

		public bool CanPlaceDecoration(Vector2Int position, PlacementType placementType)
		{
			if (DataTiles(ActiveScene) != null && (!TryGetDataTile(position, ActiveScene, out var tile) || !tile.placementType.Equals(placementType)))
				return false;
			return !TryGetObject<Decoration>(new Vector3Int(position.x, position.y, 0), out _);
		}

		public bool CanPlaceFoliageSubTile(Vector3Int position, Vector2Int size)
		{
			for (int x = 0; x < size.x; x++)
			for (int y = 0; y < size.y; y++)
			{
				if (_subTiles.ContainsKey(new Vector3Int(position.x + x, position.y + y, position.z)))
					return false;
				if (!IsPlaceableGround(new Vector2Int(FloorDiv(position.x + x), FloorDiv(position.y + y)), ActiveScene))
					return false;
			}
			return true;
		}

		public bool CanSpawnForage(Vector2Int position, ForageType forageType, int scene)
		{
			return TryGetDataTile(position, scene, out var tile) && tile.forageType.Equals(forageType) && TileFree(position, scene);
		}

		public bool CanSpawnTree(Vector2Int position, TreeType treeType, int scene)
		{
			return TryGetDataTile(position, scene, out var tile) && tile.treeType.Equals(treeType) && TileFree(position, scene);
		}

		/// <summary>
		/// No decoration on the tile: looked up on the grid in the loaded scene, in the save elsewhere.
		/// </summary>
		private bool TileFree(Vector2Int position, int scene)
		{
			if (scene == ActiveScene)
				return !TryGetObject<Decoration>(new Vector3Int(position.x, position.y, 0), out _);
			var world = GameSave.Instance ? GameSave.Instance.CurrentWorld : null;
			if (world == null || !world.Decorations.TryGetValue((short)scene, out var decorations))
				return true;
			return !decorations.ContainsKey(new KeyTuple<ushort, ushort, sbyte>((ushort)(position.x * 6), (ushort)(position.y * 6), 0));
		}

		private static int FloorDiv(int subTile)
		{
			return (int)Math.Floor(subTile / 6f);
		}

		#endregion

		#region Grid

		/// <summary>
		/// Placement is valid when every sub-tile of the footprint is free (or holds a decoration
		/// that may be replaced, when canDestroyDecorations) and stands on placeable ground; a
		/// decoration placed on a table moves up to the table's top layer.
		/// </summary>
		public void InvalidDecorationPlacement(ref Vector3Int position, Decoration decoration, bool subTile, bool canDestroyDecorations, ref bool canBePlaced)
		{
			canBePlaced = false;
			if (!decoration)
				return;
			// A decoration made for tables, over a table that takes it there, stands on the table:
			// on the layer above the table's.
			if (decoration.placeableOnTables && _subTiles.TryGetValue(position, out Decoration under) && under is Table table && table.CanPlaceDecoration(position))
				position.z = table.Position.z + 1;
			Vector2Int footprint = decoration.placementSize.x > 0 && decoration.placementSize.y > 0 ? decoration.placementSize : decoration.size;
			for (int x = 0; x < footprint.x; x++)
			for (int y = 0; y < footprint.y; y++)
			{
				var cell = new Vector3Int(position.x + x, position.y + y, position.z);
				if (_subTiles.TryGetValue(cell, out Decoration occupant) && occupant && !(canDestroyDecorations && occupant.canBeDestroyedFromDecoration))
					return;
				if (!IsPlaceableGround(new Vector2Int(FloorDiv(cell.x), FloorDiv(cell.y)), ActiveScene))
					return;
			}
			canBePlaced = true;
		}

		/// <summary>
		/// The decoration covering a tile (six sub-tiles a side) on the layer of position.z.
		/// </summary>
		public bool TryGetObject<T>(Vector3Int position, out T decoration)
		{
			for (int x = 0; x < 6; x++)
			for (int y = 0; y < 6; y++)
			{
				if (_subTiles.TryGetValue(new Vector3Int(position.x * 6 + x, position.y * 6 + y, position.z), out Decoration found) && found is T t)
				{
					decoration = t;
					return true;
				}
			}
			decoration = default;
			return false;
		}

		/// <summary>
		/// The decoration on a sub-tile: on the layer asked for first, then on the others from the top.
		/// </summary>
		public bool TryGetObjectSubTile<T>(Vector3Int position, out T decoration)
		{
			if (_subTiles.TryGetValue(position, out Decoration found) && found && found is T exact)
			{
				decoration = exact;
				return true;
			}
			foreach (sbyte layer in Layers)
			{
				if (layer != position.z && _subTiles.TryGetValue(new Vector3Int(position.x, position.y, layer), out found) && found && found is T t)
				{
					decoration = t;
					return true;
				}
			}
			decoration = default;
			return false;
		}

		/// <summary>
		/// Registers a decoration on its footprint, moving it off the one it had before.
		/// </summary>
		public void SetObjectSubTile(Vector3Int position, Vector2Int size, Decoration decoration)
		{
			if (!decoration)
				return;
			Unregister(decoration);
			for (int x = 0; x < size.x; x++)
			for (int y = 0; y < size.y; y++)
				_subTiles[new Vector3Int(position.x + x, position.y + y, position.z)] = decoration;
			_decorations[position] = decoration;
			_footprints[decoration] = (position, size);
		}

		private void Unregister(Decoration decoration)
		{
			if (!_footprints.TryGetValue(decoration, out var footprint))
				return;
			(Vector3Int position, Vector2Int size) = footprint;
			for (int x = 0; x < size.x; x++)
			for (int y = 0; y < size.y; y++)
			{
				var cell = new Vector3Int(position.x + x, position.y + y, position.z);
				if (_subTiles.TryGetValue(cell, out var occupant) && ReferenceEquals(occupant, decoration))
					_subTiles.Remove(cell);
			}
			if (_decorations.TryGetValue(position, out var placed) && ReferenceEquals(placed, decoration))
				_decorations.Remove(position);
			_footprints.Remove(decoration);
		}

		/// <summary>
		/// The decoration an item places: the one of its Placeable, or the crop of its seeds.
		/// </summary>
		private static Decoration DecorationPrefab(int id)
		{
			ItemData data = ItemDatabase.GetItemData(id);
			if (!data || !data.useItem)
				return null;
			if (data.useItem is Placeable placeable)
				return placeable.Decoration;
			if (data.useItem is Seeds seeds)
				return seeds.Crop;
			return null;
		}

		public Decoration SetDecorationSubTile(Vector3Int position, int id)
		{
			return SetDecorationSubTile(position, id, ActiveScene, null, true, true, true, false);
		}

		public Decoration SetDecorationSubTile(Vector3Int position, int id, int scene)
		{
			return SetDecorationSubTile(position, id, scene, null, true, true, true, false);
		}

		public Decoration SetDecorationSubTile(Vector3Int position, int id, byte[] meta)
		{
			return SetDecorationSubTile(position, id, ActiveScene, meta, true, true, true, false);
		}

		public Decoration SetDecorationSubTile(Vector3Int position, int id, int scene, byte[] meta)
		{
			return SetDecorationSubTile(position, id, scene, meta, true, true, true, false);
		}

		public Decoration SetDecorationSubTile(Vector3Int position, int id, byte[] meta, bool sendEvent, bool save, bool checkPlacement, bool localOnly, bool canDestroyDecorations)
		{
			return SetDecorationSubTile(position, id, ActiveScene, meta, sendEvent && !localOnly, save, checkPlacement, canDestroyDecorations);
		}

		/// <summary>
		/// Places the decoration of item id: in the loaded scene it is made and registered, and in
		/// any scene it is recorded in the save and announced to the other players. Returns the new
		/// decoration, or null when it was not made here.
		/// </summary>
		public Decoration SetDecorationSubTile(Vector3Int position, int id, int scene, byte[] meta, bool sendEvent, bool save, bool checkPlacement, bool canDestroyDecorations)
		{
			Decoration prefab = DecorationPrefab(id);
			if (!prefab)
				return null;
			Decoration decoration = null;
			if (scene == ActiveScene)
			{
				if (checkPlacement)
				{
					bool canBePlaced = false;
					InvalidDecorationPlacement(ref position, prefab, true, canDestroyDecorations, ref canBePlaced);
					if (!canBePlaced)
						return null;
				}
				if (canDestroyDecorations)
					ClearFootprint(position, prefab.size);
				decoration = Place(prefab, position, id, scene, meta);
			}
			if (save && GameSave.Instance && GameSave.Instance.CurrentWorld != null)
				GameSave.Instance.SaveDecoration(PositionData(position, id, scene, meta));
			if (sendEvent)
				onDecorationPlaced?.Invoke(position, id, (byte)scene, meta);
			return decoration;
		}

		private void ClearFootprint(Vector3Int position, Vector2Int size)
		{
			var occupants = new HashSet<Decoration>();
			for (int x = 0; x < size.x; x++)
			for (int y = 0; y < size.y; y++)
			{
				if (_subTiles.TryGetValue(new Vector3Int(position.x + x, position.y + y, position.z), out var occupant) && occupant && occupant.canBeDestroyedFromDecoration)
					occupants.Add(occupant);
			}
			foreach (var occupant in occupants)
				DeleteDecoration(occupant.Position, occupant.size, ActiveScene, false, true);
		}

		private static DecorationPositionData PositionData(Vector3Int position, int id, int scene, byte[] meta)
		{
			return new DecorationPositionData { x = (ushort)position.x, y = (ushort)position.y, z = (sbyte)position.z, id = id, sceneID = (short)scene, meta = meta };
		}

		private Decoration Place(Decoration prefab, Vector3Int position, int id, int scene, byte[] meta)
		{
			Decoration decoration = Instantiate(prefab, WorldPosition(position, Depth(new Vector3(position.x / 6f, position.y / 6f))), Quaternion.identity, DecorationContainer);
			decoration.id = id;
			decoration.sceneID = scene;
			decoration.Position = position;
			SetObjectSubTile(position, decoration.size, decoration);
			decoration.SetMeta(PositionData(position, id, scene, meta));
			return decoration;
		}

		public void SetDecorationFromSave(DecorationPositionData decorationPositionData)
		{
			Decoration prefab = DecorationPrefab(decorationPositionData.id);
			if (!prefab)
				return;
			var position = new Vector3Int((short)decorationPositionData.x, (short)decorationPositionData.y, decorationPositionData.z);
			Place(prefab, position, decorationPositionData.id, decorationPositionData.sceneID, decorationPositionData.meta);
		}

		public void SetDecorationFromRPC(Vector3Int position, int id, byte scene, byte[] meta)
		{
			SetDecorationSubTile(position, id, scene, meta, false, true, false, false);
		}

		public void DeleteDecorationFromRPC(Vector3Int position, Vector2Int size, byte scene)
		{
			DeleteDecoration(position, size, scene, false, false);
		}

		public void UpdateDecorationMetaFromRPC(Vector3Int position, byte scene, byte[] meta)
		{
			if (scene == ActiveScene && _decorations.TryGetValue(position, out var decoration) && decoration)
				decoration.ReceiveNewMeta(meta);
			else if (GameSave.Instance && GameSave.Instance.CurrentWorld != null)
				GameSave.Instance.CurrentWorld.UpdateMeta(scene, position.x, position.y, position.z, meta);
		}

		/// <summary>
		/// Registers the decorations the scene itself holds (the pre-placed ones), which do not
		/// register themselves.
		/// </summary>
		public void RegisterSceneDecorations()
		{
			foreach (Decoration decoration in FindObjectsOfType<Decoration>())
			{
				if (!decoration || _footprints.ContainsKey(decoration) || decoration.size.x <= 0 || decoration.size.y <= 0)
					continue;
				decoration.UpdatePosition();
				SetObjectSubTile(decoration.Position, decoration.size, decoration);
			}
		}

		/// <summary>
		/// Removes the decoration from the grid of the loaded scene only (the save is left alone).
		/// </summary>
		public void DeleteObjectSubTile(Vector3Int position)
		{
			if (!_subTiles.TryGetValue(position, out var decoration) && !_decorations.TryGetValue(position, out decoration))
				return;
			if (!decoration)
				return;
			Unregister(decoration);
			Destroy(decoration.gameObject);
		}

		/// <summary>
		/// Deletes a decoration from the scene's grid and the save, and tells the other players;
		/// with dropItem its item drops where it stood.
		/// </summary>
		public void DeleteObjectSubTile(Vector3Int position, Vector2Int size, int scene, bool dropItem = false, bool keepTile = false)
		{
			DeleteDecoration(position, size, scene, dropItem, true);
		}

		private void DeleteDecoration(Vector3Int position, Vector2Int size, int scene, bool dropItem, bool sendEvent)
		{
			if (scene == ActiveScene)
			{
				if (!_decorations.TryGetValue(position, out Decoration decoration))
					_subTiles.TryGetValue(position, out decoration);
				if (decoration)
				{
					position = decoration.Position;
					if (dropItem && ItemDatabase.ValidID(decoration.id))
					{
						Vector3 at = decoration.transform.position;
						Pickup.Spawn(at.x + decoration.size.x / 12f, at.y, at.z, decoration.id);
					}
					Unregister(decoration);
					Destroy(decoration.gameObject);
				}
			}
			if (GameSave.Instance && GameSave.Instance.CurrentWorld != null)
				GameSave.Instance.RemoveDecorationFromSave(position, scene);
			if (sendEvent)
				onDecorationDeleted?.Invoke(position, size, (byte)scene);
		}

		#endregion

		#region Overnight

		/// <summary>
		/// Watered plots dry to hoed in every scene; when it rains, hoed plots outside Withergate
		/// are watered. Crops record tonight's watering in their meta first.
		/// </summary>
		public void UpdateWaterOvernight()
		{
			GameSave save = GameSave.Instance;
			if (!save || save.CurrentWorld == null)
				return;
			save.SaveDecorations();
			bool raining = DayCycle.Instance && DayCycle.Instance.WorldRaining;
			foreach (var scene in save.CurrentWorld.FarmingInfo)
			{
				bool rainHere = raining && !(SceneSettingsManager.Instance && SceneSettingsManager.Instance.sceneDictionary.TryGetValue(scene.Key, out var settings)
					&& settings && settings.townType == TownType.Withergate);
				foreach (var key in scene.Value.Keys.ToList())
				{
					var info = (FarmingTileInfo)scene.Value[key];
					if (info != FarmingTileInfo.Watered && info != FarmingTileInfo.Hoed)
						continue;
					var newInfo = rainHere ? FarmingTileInfo.Watered : FarmingTileInfo.Hoed;
					scene.Value[key] = (byte)newInfo;
					if (scene.Key == ActiveScene && TileManager.Instance)
					{
						var position = new Vector2Int(key.Item1, key.Item2);
						TileManager.Instance.farmingData[position] = newInfo;
						TileManager.Instance.UpdateWaterVisual(position, true);
					}
				}
			}
		}

		/// <summary>
		/// Lets every saved decoration move its meta on by a night (crops grow, trees regrow):
		/// the loaded ones themselves, the others through their prefab.
		/// </summary>
		public void UpdateDecorationsOvernight()
		{
			GameSave save = GameSave.Instance;
			if (!save || save.CurrentWorld == null)
				return;
			foreach (var scene in save.CurrentWorld.Decorations.ToList())
			{
				foreach (var key in scene.Value.Keys.ToList())
				{
					DecorationPositionData data = scene.Value[key];
					var position = new Vector3Int((short)data.x, (short)data.y, data.z);
					Decoration decoration = null;
					if (scene.Key == ActiveScene)
						_decorations.TryGetValue(position, out decoration);
					Decoration target = decoration ? decoration : DecorationPrefab(data.id);
					if (!target)
						continue;
					target.UpdateMetaOvernight(ref data);
					scene.Value[key] = data;
					if (decoration)
						decoration.SetMeta(data);
				}
			}
		}

		#endregion

		public void EnableUI(bool fast = false)
		{
			foreach (GameObject ui in _ui)
			{
				if (ui)
					ui.SetActive(true);
			}
		}

		public void DisableUI(bool fast = false)
		{
			foreach (GameObject ui in _ui)
			{
				if (ui)
					ui.SetActive(false);
			}
		}
	}
}
