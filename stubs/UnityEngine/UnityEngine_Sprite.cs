// Stand-in for the Unity engine: Sprite (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Sprite : Object
	{
		public virtual Texture2D texture { get; set; }
		public virtual Rect rect { get; set; }
		public virtual Vector2 pivot { get; set; }
		public virtual Vector2[] vertices { get; set; }
		public virtual ushort[] triangles { get; set; }
		public virtual Vector2[] uv { get; set; }
		public virtual void OverrideGeometry(Vector2[] vertices, ushort[] triangles) { throw new System.NotImplementedException(); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { throw new System.NotImplementedException(); }
	}
}
