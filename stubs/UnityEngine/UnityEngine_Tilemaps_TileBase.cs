// Stand-in for the Unity engine: TileBase (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
	public abstract partial class TileBase : ScriptableObject
	{
		public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { throw new System.NotImplementedException(); }
	}
}
