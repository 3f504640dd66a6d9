/*
 * Keeps per-cell farming state and placed-tile state for the active scene, saves every change
 * through GameSave, and raises static events for changes made here. Each state change rewrites the
 * tilemaps with auto-tiling: a 4-bit mask of matching neighbours (right 1, left 2, up 4, down 8)
 * picks one of 16 sprites, and the four neighbours are redrawn once so their masks include the
 * changed cell. Initialize must run before visuals are drawn, because it finds the tilemaps by
 * object name and chooses the farm tile set from the scene name. The Has* queries read the saved
 * data instead, so they work for any scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;

namespace Wish
{
    public class TileManager : SingletonBehaviour<TileManager>, IInitializeOnSceneLoad
    {
        #region Farming
        
        
        /// <summary>
        /// Holds only cells written while their scene is active; a missing key counts as not farmed
        /// in every query below.
        /// </summary>
        public Dictionary<Vector2Int, FarmingTileInfo> farmingData = new Dictionary<Vector2Int, FarmingTileInfo>();
        /// <summary>
        /// Placed-tile state for the active scene; GetTileInfo treats a missing key as Blank.
        /// </summary>
        public Dictionary<Vector2Int,TileInfo> tileData= new Dictionary<Vector2Int, TileInfo>();
        
        /// <summary>
        /// Indexed directly by the neighbour mask, so this list and the other three sprite lists
        /// need 16 entries, indices 0 to 15.
        /// </summary>
        [ListDrawerSettings(ShowPaging = false)] 
        public List<TileBase> farmableTiles;
        
        [ListDrawerSettings(ShowPaging = false)] 
        public List<TileBase> withergatefarmableTiles;
       
        [ListDrawerSettings(ShowPaging = false)] 
        public List<TileBase> hoedTiles;
        
        [ListDrawerSettings(ShowPaging = false)] 
        public List<TileBase> wateredTiles;
        
        /// <summary>
        /// The outer index is the TileInfo value minus one; the inner index comes from
        /// NeighborsToTile, so each inner list also needs 16 entries.
        /// </summary>
        [ListDrawerSettings(ShowPaging = false)]
        public List<List<TileBase>> tiles;

        /// <summary>
        /// The byte is the state code the callers here pass: 0 for cleared, 1 for farmable, 2 for
        /// hoed and 3 for watered.
        /// </summary>
        public static UnityAction<Vector2Int, short, byte> onFarm;
        /// <summary>
        /// Raised only by SetTile when fromLocal is true; the byte is the TileInfo value.
        /// </summary>
        public static UnityAction<Vector2Int, short, byte> onPlaceTile;
        
        /// <summary>
        /// Any of these four stays null when its named object is missing, and the matching Update
        /// method then returns without drawing.
        /// </summary>
        private Tilemap hoeTileMap;
        private Tilemap waterTileMap;
        private Tilemap farmingTileMap;
        private Tilemap tilesTileMap;

        /// <summary>
        /// Static and set in Initialize; GetFarmableTile reads it to choose between the two
        /// farmable sprite lists.
        /// </summary>
        public static FarmType farmType;

        #endregion

        public void Initialize()
        {
            hoeTileMap = GameObject.Find("BottomLayer: 0 -Hoe")?.GetComponent<Tilemap>();
            waterTileMap = GameObject.Find("BottomLayer: 0 -Water")?.GetComponent<Tilemap>();
            farmingTileMap = GameObject.Find("BottomLayer: 0 -Farm")?.GetComponent<Tilemap>();
            tilesTileMap = GameObject.Find("BottomLayer: 0 -Tiles")?.GetComponent<Tilemap>();
            
            // The name must match exactly; every other scene uses the Normal tile set.
            if (ScenePortalManager.ActiveSceneName.Equals("WithergateRooftopFarm"))
                farmType = FarmType.Withergate;
            else
                farmType = FarmType.Normal;
        }

        public int Order => 0;

        #region Farming

        /// <summary>
        /// Unlike IsHoedOrWatered, this also requires GameManager to mark the cell farmable, and a
        /// watered cell returns false.
        /// </summary>
        public bool IsHoed(Vector2Int position)
        {
            if (!GameManager.Instance.IsFarmableDataTile(position)) return false;
            return farmingData.TryGetValue(position, out FarmingTileInfo info) && (info == FarmingTileInfo.Hoed);
        }

        public bool IsHoedOrWatered(Vector2Int position)
        {
            return farmingData.TryGetValue(position, out FarmingTileInfo info) &&
                   (info == FarmingTileInfo.Hoed || info == FarmingTileInfo.Watered);
        }

        public bool IsFarmOrHoedOrWatered(Vector2Int position)
        {
            if (farmingData.TryGetValue(position, out FarmingTileInfo info))
            {
                return info == FarmingTileInfo.Farmable || info == FarmingTileInfo.Watered ||
                       info == FarmingTileInfo.Hoed;
            }

            return false;
        }

        public bool IsFarmOrHoed(Vector2Int position)
        {
            return farmingData.TryGetValue(position, out FarmingTileInfo info) &&
                   (info == FarmingTileInfo.Farmable || info == FarmingTileInfo.Hoed);
        }

        /// <summary>
        /// Holds the three active farming states, in the form IsFarmingInfo takes as its second
        /// argument.
        /// </summary>
        static FarmingTileInfo[] farmingChecks = new[]
            { FarmingTileInfo.Farmable, FarmingTileInfo.Hoed, FarmingTileInfo.Watered };
        /// <summary>
        /// True when the stored state equals any entry; an empty array or a missing cell gives
        /// false.
        /// </summary>
        public bool IsFarmingInfo(Vector2Int position, FarmingTileInfo[] farmingInfoToCheck)
        {
            return farmingData.TryGetValue(position, out FarmingTileInfo info) &&
                   farmingInfoToCheck.Any(farmingTileInfo => info == farmingTileInfo);
        }

        /// <summary>
        /// Only a hoed cell qualifies, so a cell that is already watered or only farmable returns
        /// false.
        /// </summary>
        public bool IsWaterable(Vector2Int position)
        {
            if (farmingData.TryGetValue(position, out FarmingTileInfo info) && info == FarmingTileInfo.Hoed) return true;
            return false;
        }

        public bool Water(Vector2Int position, short scene)
        {
            // The old state is read before it is overwritten, so the result is true only on the
            // first watering; watering the same cell twice returns true, then false.
            bool wasWatered = IsWatered(position);
            SetFarmTileFromRPC(position, scene, FarmingTileInfo.Watered);
            onFarm?.Invoke(position, scene, (byte)3);
            
            
            // Crops are looked up in sub-tile coordinates six times the cell coordinates, so cell
            // (2, 3) is checked at (12, 18, 0), and only when the scene is active.
            if (scene == ScenePortalManager.ActiveSceneIndex && GameManager.Instance.TryGetObjectSubTile<Crop>(new Vector3Int(position.x * 6, position.y * 6, 0),
                    out Crop crop))
            {
                crop.Water();
            }

            return !wasWatered;
        }
        
        public bool Water(Vector2Int position, short scene, out int cropID)
        {
            bool wasWatered = IsWatered(position);
            SetFarmTileFromRPC(position, scene, FarmingTileInfo.Watered);
            onFarm?.Invoke(position, scene, (byte)3);
            // cropID stays 0 when the scene is not active or no crop sits on the cell.
            cropID = 0;
            
            if (scene == ScenePortalManager.ActiveSceneIndex && GameManager.Instance.TryGetObjectSubTile<Crop>(new Vector3Int(position.x * 6, position.y * 6, 0),
                    out Crop crop))
            {
                crop.Water();
                cropID = crop.id;
            }

            return !wasWatered;
        }
        
        public bool IsWatered(Vector2Int position)
        {
            return farmingData.TryGetValue(position, out FarmingTileInfo info) && info == FarmingTileInfo.Watered;
        }
        /// <summary>
        /// With watered neighbours to the right and above, the mask is 1 + 4 = 5 and
        /// wateredTiles[5] is drawn; a cell that is not watered has its tile cleared.
        /// </summary>
        public void UpdateWaterVisual(Vector2Int position, bool updateNeighbors)
        {
            if (!waterTileMap)
                return;
            if (farmingData.TryGetValue(position, out FarmingTileInfo info) && info == FarmingTileInfo.Watered)
            {
                int tile = 0;
                tile += IsWatered(position + new Vector2Int(1, 0)) ? 1 : 0;
                tile += IsWatered(position + new Vector2Int(-1, 0)) ? 2 : 0;
                tile += IsWatered(position + new Vector2Int(0, 1)) ? 4 : 0;
                tile += IsWatered(position + new Vector2Int(0, -1)) ? 8 : 0;
                
                waterTileMap.SetTile(new Vector3Int(position.x, position.y, 0), wateredTiles[tile]);
            }
            else
            {
                waterTileMap.SetTile(new Vector3Int(position.x, position.y, 0), null);
            }

            // The flags are cleared so the per-cell transform set below is not blocked by the
            // tile's locked-transform flag.
            waterTileMap.SetTileFlags(new Vector3Int(position.x, position.y, 0), TileFlags.None);

            // Depth is sampled at the cell's horizontal centre with y scaled by SQRT_TWO; the
            // offset is applied to z, and to y divided by SQRT_TWO.
            float depth = GameManager.Instance.Depth(new Vector2(position.x + 0.5f, position.y * Constants.SQRT_TWO));
            waterTileMap.SetTransformMatrix(new Vector3Int(position.x, position.y, 0), Matrix4x4.TRS(new Vector3(0, (-0.008f + depth) / Constants.SQRT_TWO, -0.008f + depth), Quaternion.identity, Vector3.one));
            
            // Neighbours are redrawn with updateNeighbors false, so the recursion stops after one
            // ring.
            if (updateNeighbors)
            {
                //right
                UpdateWaterVisual(position + new Vector2Int(1, 0), false);
                //left
                UpdateWaterVisual(position + new Vector2Int(-1, 0), false);
                //up
                UpdateWaterVisual(position + new Vector2Int(0, 1), false);
                //down
                UpdateWaterVisual(position + new Vector2Int(0, -1), false);
            }
        }

        public void DestroyFarmingTile(Vector2Int position, short scene)
        {
            SetFarmTileFromRPC(position, scene, FarmingTileInfo.Blank);
            
            // Unlike Water, the crop is looked up with the plain cell coordinates through
            // TryGetObject.
            if (scene == ScenePortalManager.ActiveSceneIndex && GameManager.Instance.TryGetObject<Crop>(new Vector3Int(position.x, position.y, 0),
                    out Crop crop))
            {
                crop.DropSeeds();
            }

            GameSave.Instance.SaveFarmingInfo(position, (byte) scene, FarmingTileInfo.Blank);
            onFarm?.Invoke(position, scene,(byte)0);
        }

        public bool IsFarmable(Vector2Int position)
        {
            if (!GameManager.Instance.IsFarmableDataTile(position)) return false;
            // A cell counts as farmable if it has no entry or is Blank, as long as GameManager
            // marks it farmable.
            return !farmingData.TryGetValue(position, out FarmingTileInfo info) || info == FarmingTileInfo.Blank;
        }

        public void Farm(Vector2Int position)
        {
            // Writes the dictionary directly and uses the active scene index for the save and the
            // event, so this path covers only the current scene.
            farmingData[position] = FarmingTileInfo.Farmable;
            UpdateHoeVisual(position, true);
            UpdateWaterVisual(position, true);
            UpdateFarmVisual(position, true);
            
            GameSave.Instance.SaveFarmingInfo(position, (byte)ScenePortalManager.ActiveSceneIndex, FarmingTileInfo.Farmable);
            onFarm?.Invoke(position, ScenePortalManager.ActiveSceneIndex,(byte)1);
        }
        
        public void UpdateFarmVisual(Vector2Int position, bool updateNeighbors)
        {
            if (!farmingTileMap)
                return;
            // All three active states draw the base farm layer, so hoed and watered cells still
            // show soil under their own layers.
            if (farmingData.TryGetValue(position, out FarmingTileInfo info) && (info == FarmingTileInfo.Farmable || info == FarmingTileInfo.Hoed || info == FarmingTileInfo.Watered))
            {
                int tile = 0;
                tile += IsFarmOrHoedOrWatered(position + new Vector2Int(1, 0)) ? 1 : 0;
                tile += IsFarmOrHoedOrWatered(position + new Vector2Int(-1, 0)) ? 2 : 0;
                tile += IsFarmOrHoedOrWatered(position + new Vector2Int(0, 1)) ? 4 : 0;
                tile += IsFarmOrHoedOrWatered(position + new Vector2Int(0, -1)) ? 8 : 0;
                
                farmingTileMap.SetTile(new Vector3Int(position.x, position.y, 0), GetFarmableTile(tile));
            }
            else
            {
                farmingTileMap.SetTile(new Vector3Int(position.x, position.y, 0), null);
            }

            farmingTileMap.SetTileFlags(new Vector3Int(position.x, position.y, 0), TileFlags.None);

            float depth = GameManager.Instance.Depth(new Vector2(position.x + 0.5f, position.y * Constants.SQRT_TWO));
            // A stagger of ((x + 2y) % 8) × 0.00025 is subtracted along with 0.007; cell (3, 2)
            // gives 7 × 0.00025 = 0.00175. C# % keeps the sign, so cell (-1, 0) gives -1 and the
            // stagger adds 0.00025 instead.
            farmingTileMap.SetTransformMatrix(new Vector3Int(position.x, position.y, 0), Matrix4x4.TRS(new Vector3(0, (-((position.x + (position.y * 2)) % 8) * 0.00025f + depth - 0.007f) / Constants.SQRT_TWO, -((position.x + (position.y * 2)) % 8) * 0.00025f + depth - 0.007f), Quaternion.identity, Vector3.one));
            
            if (updateNeighbors)
            {
                //right
                UpdateFarmVisual(position + new Vector2Int(1, 0), false);
                //left
                UpdateFarmVisual(position + new Vector2Int(-1, 0), false);
                //up
                UpdateFarmVisual(position + new Vector2Int(0, 1), false);
                //down
                UpdateFarmVisual(position + new Vector2Int(0, -1), false);
            }
        }

        /// <summary>
        /// neighbors must be a 0–15 mask; the static farmType picks the list.
        /// </summary>
        TileBase GetFarmableTile(int neighbors)
        {
            return farmType == FarmType.Withergate ? withergatefarmableTiles[neighbors] : farmableTiles[neighbors];
        }

        public bool IsHoeable(Vector2Int position)
        {
            if (!GameManager.Instance.IsFarmableDataTile(position)) return false;
            
            // Only a cell that is exactly Farmable can be hoed, so hoed or watered cells return
            // false.
            return farmingData.TryGetValue(position, out FarmingTileInfo info) && info == FarmingTileInfo.Farmable;
        }

        public void Hoe(Vector2Int position, short scene, bool sendEvent = true)
        {
            SetFarmTileFromRPC(position, scene, FarmingTileInfo.Hoed);
            
            if (sendEvent)
                onFarm?.Invoke(position, scene, (byte)2);
            
            // When it is raining and the scene's settings exist with a non-Withergate town type,
            // the fresh hoed cell is watered at once; Water raises its own event with code 3 even
            // when sendEvent is false.
            if (DayCycle.Instance.WorldRaining  && SceneSettingsManager.Instance.sceneDictionary.TryGetValue(scene, out SceneSettings settings) && settings.townType != TownType.Withergate) Water(position, scene);
        }

        public void SetFarmTileFromRPC(Vector2Int position, short scene, FarmingTileInfo farmTileType)
        {
            // Memory and visuals change only for the active scene, but the save below runs for any
            // scene, so other scenes' changes are kept for when they load.
            if (scene == ScenePortalManager.ActiveSceneIndex)
            {
                farmingData[position] = farmTileType;
                UpdateFarmVisual(position, true);
                UpdateHoeVisual(position, true);
                UpdateWaterVisual(position, true);
            }
            
            GameSave.Instance.SaveFarmingInfo(position, scene, farmTileType);
        }

        public void SetTileFromRPC(Vector2Int position, short scene, TileInfo farmTileType)
        {
            // Passing false keeps onPlaceTile from firing for a change that came in this way.
            SetTile(position, scene, farmTileType, false);
        }
        
        public void UpdateHoeVisual(Vector2Int position, bool updateNeighbors)
        {
            if (!hoeTileMap)
                return;
            // Watered cells also draw the hoe layer, and hoed and watered neighbours join the same
            // mask.
            if (farmingData.TryGetValue(position, out FarmingTileInfo info) && (info == FarmingTileInfo.Hoed || info == FarmingTileInfo.Watered))
            {
                int tile = 0;
                tile += IsHoedOrWatered(position + new Vector2Int(1, 0)) ? 1 : 0;
                tile += IsHoedOrWatered(position + new Vector2Int(-1, 0)) ? 2 : 0;
                tile += IsHoedOrWatered(position + new Vector2Int(0, 1)) ? 4 : 0;
                tile += IsHoedOrWatered(position + new Vector2Int(0, -1)) ? 8 : 0;
                
                hoeTileMap.SetTile(new Vector3Int(position.x, position.y, 0), hoedTiles[tile]);
            }
            else
            {
                hoeTileMap.SetTile(new Vector3Int(position.x, position.y, 0), null);
            }

            hoeTileMap.SetTileFlags(new Vector3Int(position.x, position.y, 0), TileFlags.None);

            float depth = GameManager.Instance.Depth(new Vector2(position.x + 0.5f, position.y * Constants.SQRT_TWO));
            
            hoeTileMap.SetTransformMatrix(new Vector3Int(position.x, position.y, 0), Matrix4x4.TRS(new Vector3(0, (-0.008f + depth) / Constants.SQRT_TWO, -0.008f + depth), Quaternion.identity, Vector3.one));
            
            if (updateNeighbors)
            {
                //right
                UpdateHoeVisual(position + new Vector2Int(1, 0), false);
                //left
                UpdateHoeVisual(position + new Vector2Int(-1, 0), false);
                //up
                UpdateHoeVisual(position + new Vector2Int(0, 1), false);
                //down
                UpdateHoeVisual(position + new Vector2Int(0, -1), false);
            }
        }
        
        public bool IsTileInfo(Vector2Int position, TileInfo tileInfo)
        {
            return tileData.TryGetValue(position, out TileInfo info) && info == tileInfo;
        }

        /// <summary>
        /// The tileInfo argument decides what is drawn: Blank clears the cell, and any other value
        /// draws only if it matches the stored value.
        /// </summary>
        public void UpdateTileInfo(Vector2Int position, TileInfo tileInfo, bool updateNeighbors)
        {
            if (!tilesTileMap)
                return;

            if (tileInfo == TileInfo.Blank)
            {
                tilesTileMap.SetTile(new Vector3Int(position.x, position.y, 0), null);
            }
            else
            {
                if (tileData.TryGetValue(position, out TileInfo info) && info == tileInfo)
                {
                    int tile = 0;
                    // Only neighbours with the same TileInfo count toward the mask, so different
                    // tile types do not join visually.
                    tile += IsTileInfo(position + new Vector2Int(1, 0), tileInfo) ? 1 : 0;
                    tile += IsTileInfo(position + new Vector2Int(-1, 0), tileInfo) ? 2 : 0;
                    tile += IsTileInfo(position + new Vector2Int(0, 1), tileInfo) ? 4 : 0;
                    tile += IsTileInfo(position + new Vector2Int(0, -1), tileInfo) ? 8 : 0;

                    // The outer index is the enum value minus one, and the mask is remapped to the
                    // sprite order before indexing.
                    tilesTileMap.SetTile(new Vector3Int(position.x, position.y, 0), tiles[(int)tileInfo - 1][NeighborsToTile(tile)]);
                }
                else
                {
                    tilesTileMap.SetTile(new Vector3Int(position.x, position.y, 0), null);
                }
            }
            
            tilesTileMap.SetTileFlags(new Vector3Int(position.x, position.y, 0), TileFlags.None);

            float depth = GameManager.Instance.Depth(new Vector2(position.x + 0.5f, position.y * Constants.SQRT_TWO));
            
            // Placed tiles use a -0.004 offset, while the hoe and water layers use -0.008.
            tilesTileMap.SetTransformMatrix(new Vector3Int(position.x, position.y, 0), Matrix4x4.TRS(new Vector3(0, (-0.004f + depth) / Constants.SQRT_TWO, -0.004f + depth), Quaternion.identity, Vector3.one));
            
            // Each neighbour is redrawn against its own stored type, Blank if unknown, so a
            // neighbour of another type keeps its own sprite.
            if (updateNeighbors)
            {
                //right
                UpdateTileInfo(position + new Vector2Int(1, 0), GetTileInfo(position + new Vector2Int(1, 0)), false);
                //left
                UpdateTileInfo(position + new Vector2Int(-1, 0), GetTileInfo(position + new Vector2Int(-1, 0)), false);
                //up
                UpdateTileInfo(position + new Vector2Int(0, 1), GetTileInfo(position + new Vector2Int(0, 1)), false);
                //down
                UpdateTileInfo(position + new Vector2Int(0, -1), GetTileInfo(position + new Vector2Int(0, -1)), false);
            }
        }

        /// <summary>
        /// Converts the neighbour mask to a sprite index; all 16 masks map to distinct indices
        /// 0–15. For example, mask 3 (left and right) gives 13, and mask 0, with no matching
        /// neighbours, falls to the default of 15.
        /// </summary>
        int NeighborsToTile(int neighbors)
        {
            switch (neighbors)
            {
                case 1:
                    return 12;
                case 2:
                    return 14;
                case 3:
                    return 13;
                case 4:
                    return 11;
                case 5:
                    return 8;
                case 6:
                    return 10;
                case 7:
                    return 9;
                case 8:
                    return 3;
                case 9:
                    return 0;
                case 10:
                    return 2;
                case 11:
                    return 1;
                case 12:
                    return 7;
                case 13:
                    return 4;
                case 14:
                    return 6;
                case 15:
                    return 5;
                default:
                    return 15;
            }
        }

        public void SetTile(Vector2Int position, short scene, TileInfo tileInfo, bool fromLocal = true)
        {
            // As with farming, memory and visuals update only for the active scene, while the save
            // always runs.
            if (scene == ScenePortalManager.ActiveSceneIndex)
            {
                tileData[position] = tileInfo;
                UpdateTileInfo(position, tileInfo, true);
            }
            
            GameSave.Instance.SaveTileInfo(position, tileInfo);
            if(fromLocal)
                onPlaceTile?.Invoke(position, scene, (byte)tileInfo);
        }

        public TileInfo GetTileInfo(Vector2Int position)
        {
            if (!tileData.TryGetValue(position, out TileInfo tileInfo))
                return TileInfo.Blank;

            return tileInfo;
        }
        #endregion

        public bool HasFarmingTile(Vector2Int position, byte scene)
        {
            // Reads GameSave instead of farmingData, so this works for scenes that are not loaded.
            return GameSave.Instance.GetFarmingInfo(position, scene) != FarmingTileInfo.Blank;
        }

        public bool HasTile(Vector2Int position, byte scene)
        {
            return GameSave.Instance.GetTileInfo(position, scene) != TileInfo.Blank;
        }

        public bool HasTileOrFarmingTile(Vector2Int position, byte scene)
        {
            // The tile-layer lookup runs only when no farming state is saved for the cell.
            return HasFarmingTile(position, scene) || HasTile(position, scene);
        }
    }
}
