/*
 * Marks map cells with gameplay data (tree, forage, water, placement and foliage kinds plus a
 * farmable flag) and draws each one as a faint white overlay on the game manager's data layer.
 * SerializedDataTile holds the same six fields and rebuilds a tile from them, and Clone copies
 * them into a new tile.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Wish
{
    [Serializable]
    public class DataTile : TileBase, ICloneable
    {
        public TreeType          treeType;
        public bool              farmable;
        public ForageType        forageType;
        public WaterType         waterType;
        public PlacementType     placementType;
        public FoliageType       foliageType;

        public override void GetTileData(Vector3Int location, ITilemap tilemap, ref TileData tileData)
        {
            tileData.color  = Color.blue;
            tileData.flags  = TileFlags.None;
            tileData.sprite = GameManager.Instance.dataTileSprite;
            Color visibilityLayerColor = ColorByBrushType();
            tileData.color = visibilityLayerColor;
            // Clearing the cell's flags first lets the SetColor call below take effect, because
            // Unity ignores SetColor on a cell whose color is locked by its flags.
            GameManager.Instance.dataLayer.SetTileFlags(location, TileFlags.None);
            GameManager.Instance.dataLayer.SetColor(location, visibilityLayerColor);
        }

        /// <summary>
        /// Ignores the tile's fields, so every tile gets white at 0.2 alpha.
        /// </summary>
        private Color ColorByBrushType()
        {
            var returnColor = Color.white;
            returnColor.a = 0.2f;

            return returnColor;
        }

        public object Clone()
        {
            return new DataTile {treeType = this.treeType , farmable = this.farmable, forageType = this.forageType, waterType = this.waterType, placementType = this.placementType , foliageType = this.foliageType};;
        }
    }
    
    [Serializable]
	public struct SerializedDataTile
	{
		public TreeType    treeType;
		public bool        farmable;
		public ForageType  forageType;
		public WaterType   waterType;
		public PlacementType placementType;
		public FoliageType foliageType;
		
		/// <summary>
		/// Builds a new tile with the same six values, copied field for field.
		/// </summary>
		public DataTile ToDataTile()
		{
			return new DataTile
			{
				farmable      = this.farmable,
				foliageType   = this.foliageType,
				forageType    = this.forageType,
				placementType = this.placementType,
				treeType      = this.treeType,
				waterType     = this.waterType
			};;
		}
	}
}
