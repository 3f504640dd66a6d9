// Stand-in for the Unity engine: RectTransform (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class RectTransform : Transform
	{
		public Rect rect { get; set; }
		public Vector2 anchoredPosition { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; }
		public Vector2 sizeDelta { get; set; }
		public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size) { throw new System.NotImplementedException(); }
		public enum Axis
		{
			Horizontal,
			Vertical,
		}
	}
}
