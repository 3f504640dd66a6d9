/*
 * Per-scene asset holding scene names, map and town type, lighting, day-cycle and tree spawn
 * settings. Two inspector buttons fill its data from the open scene. GetPreplacedDecorations
 * records each placed decoration under the "Pre-Placed" object, and SerializeDataTileMap snapshots
 * GameManager's data tilemap into dataTileMap.
 */
using System;
using System.Collections.Generic;
using QFSW.QC;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

namespace Wish
{
    [Serializable]
    [CreateAssetMenu(fileName = "SceneSettings", menuName = "SceneSettings", order = 11)]
    public class SceneSettings : SerializedScriptableObject
    {
        public string sceneName;
        public string formalSceneName;
        
        // overall map type of the scene
        public MapType mapType;

        // indicates whether scene is part of a town, and if it's a shop
        public TownType townType;

        // whether it is an interior
        public bool interior;
        public bool hasOceanForageables;

        // global light multiplier for light at all times of day
        public float globalLightMultiplier = 1f;

        // whether the day/night cycle plays
        public bool hasDayCycle = true;

        // spawn decorations 
        [ListDrawerSettings(Expanded = false)]
        public List<DecorationSpot> prePlacedDecorations;

        // spawn rates
        public float treeInitialSpawnRate = 1f;
        public float treeRespawnRate = 0.1f;
        
        [HideInInspector]
        public Dictionary<Vector2Int, SerializedDataTile> dataTileMap;
        [Button]
        public void GetPreplacedDecorations()
        {
            // Each run replaces the previous list.
            prePlacedDecorations = new List<DecorationSpot>();
            // GameObject.Find only finds active objects, so an active object named "Pre-Placed"
            // must exist in the open scene.
            GameObject parent = GameObject.Find("Pre-Placed");
            foreach (Decoration dec in parent.GetComponentsInChildren<Decoration>())
            {
                if (dec.placed)
                {
                    // Called before Position is read for the spot.
                    dec.GetPosition();
                    prePlacedDecorations.Add(new DecorationSpot
                    {
                        position = dec.Position,
                        id = dec.placeable._itemData.id
                    });
                }
            }
        }

        [Button]
        public void SerializeDataTileMap()
        {
            // Rebuilt from scratch each call, so old entries never carry over.
            dataTileMap = new Dictionary<Vector2Int, SerializedDataTile>();

            BoundsInt bounds = SingletonBehaviour<GameManager>.Instance.dataLayer.cellBounds;
            // GetTilesBlock returns the block row by row, with x changing fastest, hence the index
            // x + y * size.x.
            TileBase[] allTiles = SingletonBehaviour<GameManager>.Instance.dataLayer.GetTilesBlock(bounds);

            for (int x = 0; x < bounds.size.x; x++)
            {
                for (int y = 0; y < bounds.size.y; y++)
                {
                    // Keys are offsets from bounds.min, not cell coordinates. With bounds min
                    // (-10,-5) and size (20,10), cell (-7,-3) is stored under key (3,2) and read
                    // from index 3 + 2 * 20 = 43.
                    TileBase tile = allTiles[x + y * bounds.size.x];
                    if (tile != null)
                    {
                        // Empty cells and tiles that are not DataTile get no key.
                        if (tile is DataTile dt)
                        {
                            dataTileMap[new Vector2Int(x, y)] = new SerializedDataTile
                            {
                                farmable = dt.farmable,
                                foliageType = dt.foliageType,
                                forageType = dt.forageType,
                                placementType = dt.placementType,
                                treeType = dt.treeType,
                                waterType = dt.waterType
                            };
                        }
                    }
                }
            }
        }
    }
}
