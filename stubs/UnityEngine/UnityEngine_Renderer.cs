// Stand-in for the Unity engine: Renderer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		public virtual bool enabled { get; set; }
		public virtual Material material { get; set; }
		public virtual Material sharedMaterial { get; set; }
		public virtual ShadowCastingMode shadowCastingMode { get; set; }
		public virtual bool receiveShadows { get; set; }
	}
}
