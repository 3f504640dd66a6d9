// Stand-in for the Unity engine: TileData (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
	public partial struct TileData
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; }
		public TileFlags flags { get; set; }
	}
}
