// Stand-in for the Unity engine: Light (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Light : Behaviour
	{
		public virtual float intensity { get; set; }
		public virtual Color color { get; set; }
		public virtual float range { get; set; }
		public virtual float shadowStrength { get; set; }
		public virtual LightShadows shadows { get; set; }
		public virtual LightShadowResolution shadowResolution { get; set; }
		public virtual float shadowNormalBias { get; set; }
		public virtual LightType type { get; set; }
	}
}
