// Stand-in for the Unity engine: Color (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) { }
		public static Color black { get; set; }
		public static Color white { get; set; }
		public static Color red { get; set; }
		public static Color green { get; set; }
		public static Color blue { get; set; }
		public static Color yellow { get; set; }
		public static Color clear { get; set; }
		public static Color Lerp(Color a, Color b, float t) { throw new System.NotImplementedException(); }
		public static Color LerpUnclamped(Color a, Color b, float t) { throw new System.NotImplementedException(); }
	}
}
