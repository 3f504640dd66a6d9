using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class GameManager : SingletonBehaviour<GameManager>
	{
		public static bool SceneTransitioning { get; set; }
		public static bool Multiplayer { get; set; }
		public static bool Host { get; set; }
		public static bool Owner { get; set; }
		public static bool ApplicationQuitting { get; set; }
		public static Transform DecorationContainer { get; set; }
		public static Action onGameManagerInitialized;
		public static Action<Vector3Int, int, byte, byte[]> onDecorationPlaced;
		public static Action<Vector3Int, Vector2Int, byte> onDecorationDeleted;
		public static Action<Vector3Int, int, byte[]> onDecorationMetaUpdated;
		public virtual Tilemap dataLayer { get; set; }
		public virtual Sprite dataTileSprite { get; set; }
		public virtual List<KeyValuePair<Vector3Int, Decoration>> objects { get; set; }
		public virtual float Depth(Vector3 position) { throw new System.NotImplementedException(); }
		public virtual Vector3 Normal(Vector3 position) { throw new System.NotImplementedException(); }
		public virtual bool HasWater(Vector2Int position) { throw new System.NotImplementedException(); }
		public virtual bool IsFarmableDataTile(Vector2Int position) { throw new System.NotImplementedException(); }
		public virtual bool CanPlaceDecoration(Vector2Int position, PlacementType placementType) { throw new System.NotImplementedException(); }
		public virtual bool CanPlaceFoliageSubTile(Vector3Int position, Vector2Int size) { throw new System.NotImplementedException(); }
		public virtual bool CanSpawnForage(Vector2Int position, ForageType forageType, int scene) { throw new System.NotImplementedException(); }
		public virtual bool CanSpawnTree(Vector2Int position, TreeType treeType, int scene) { throw new System.NotImplementedException(); }
		public virtual void InvalidDecorationPlacement(ref Vector3Int position, Decoration decoration, bool subTile, bool canDestroyDecorations, ref bool canBePlaced) { throw new System.NotImplementedException(); }
		public virtual bool TryGetObject<T>(Vector3Int position, out T decoration) { throw new System.NotImplementedException(); }
		public virtual bool TryGetObjectSubTile<T>(Vector3Int position, out T decoration) { throw new System.NotImplementedException(); }
		public virtual void SetObjectSubTile(Vector3Int position, Vector2Int size, Decoration decoration) { throw new System.NotImplementedException(); }
		public virtual Decoration SetDecorationSubTile(Vector3Int position, int id) { throw new System.NotImplementedException(); }
		public virtual Decoration SetDecorationSubTile(Vector3Int position, int id, int scene) { throw new System.NotImplementedException(); }
		public virtual Decoration SetDecorationSubTile(Vector3Int position, int id, byte[] meta) { throw new System.NotImplementedException(); }
		public virtual Decoration SetDecorationSubTile(Vector3Int position, int id, int scene, byte[] meta) { throw new System.NotImplementedException(); }
		public virtual Decoration SetDecorationSubTile(Vector3Int position, int id, byte[] meta, bool a, bool b, bool c, bool d, bool canDestroyDecorations) { throw new System.NotImplementedException(); }
		public virtual Decoration SetDecorationSubTile(Vector3Int position, int id, int scene, byte[] meta, bool a, bool b, bool c, bool canDestroyDecorations) { throw new System.NotImplementedException(); }
		public virtual void SetDecorationFromSave(DecorationPositionData decorationPositionData) { throw new System.NotImplementedException(); }
		public virtual void SetDecorationFromRPC(Vector3Int position, int id, byte scene, byte[] meta) { throw new System.NotImplementedException(); }
		public virtual void DeleteDecorationFromRPC(Vector3Int position, Vector2Int size, byte scene) { throw new System.NotImplementedException(); }
		public virtual void UpdateDecorationMetaFromRPC(Vector3Int position, byte scene, byte[] meta) { throw new System.NotImplementedException(); }
		public virtual void RegisterSceneDecorations() { throw new System.NotImplementedException(); }
		public virtual void DeleteObjectSubTile(Vector3Int position) { throw new System.NotImplementedException(); }
		public virtual void DeleteObjectSubTile(Vector3Int position, Vector2Int size, int scene, bool a = false, bool b = false) { throw new System.NotImplementedException(); }
		public virtual void UpdateWaterOvernight() { throw new System.NotImplementedException(); }
		public virtual void UpdateDecorationsOvernight() { throw new System.NotImplementedException(); }
		public virtual void EnableUI(bool fast = false) { throw new System.NotImplementedException(); }
		public virtual void DisableUI(bool fast = false) { throw new System.NotImplementedException(); }
	}
}
