// Stand-in for the Unity engine: ColorBlock (a Selectable's tints per state).
namespace UnityEngine.UI
{
	public partial struct ColorBlock
	{
		/// <summary>
		/// Unity also defaults selectedColor and fadeDuration; this stub has neither.
		/// </summary>
		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = Color.white,
			highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
			pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
			disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5f),
			colorMultiplier = 1f,
		};
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
	}
}
