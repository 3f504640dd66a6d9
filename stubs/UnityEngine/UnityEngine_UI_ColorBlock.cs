// Stand-in for the Unity engine: ColorBlock (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial struct ColorBlock
	{
		public static ColorBlock defaultColorBlock { get; set; }
		public Color normalColor { get; set; }
	}
}
