// Stand-in for the Unity engine: Camera (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public static Camera main { get; set; }
		public virtual float orthographicSize { get; set; }
		public virtual float aspect { get; set; }
		public virtual DepthTextureMode depthTextureMode { get; set; }
		public virtual Ray ScreenPointToRay(Vector3 pos) { throw new System.NotImplementedException(); }
	}
}
