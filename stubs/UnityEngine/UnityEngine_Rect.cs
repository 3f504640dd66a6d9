// Stand-in for the Unity engine: Rect (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
		public float width { get; set; }
		public float height { get; set; }
		public Vector2 size { get; set; }
		public Vector2 min { get; set; }
		public Vector2 max { get; set; }
	}
}
