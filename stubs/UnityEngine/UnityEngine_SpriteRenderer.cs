// Stand-in for the Unity engine: SpriteRenderer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class SpriteRenderer : Renderer
	{
		public virtual Sprite sprite { get; set; }
		public virtual Color color { get; set; }
		public virtual Vector2 size { get; set; }
		public virtual bool flipX { get; set; }
	}
}
