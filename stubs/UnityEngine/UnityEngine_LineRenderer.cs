// Stand-in for the Unity engine: LineRenderer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class LineRenderer : Renderer
	{
		public virtual int positionCount { get; set; }
		public virtual void SetPositions(Vector3[] positions) { throw new System.NotImplementedException(); }
	}
}
