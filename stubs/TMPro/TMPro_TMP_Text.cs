// Stand-in for TextMeshPro: TMP_Text, the text component base that holds its text and settings.
using System;
using System.Text.RegularExpressions;

namespace TMPro
{
	public abstract partial class TMP_Text : MaskableGraphic
	{
		string _text = "";

		public virtual string text { get => _text; set => _text = value ?? ""; }
		public virtual float fontSize { get; set; } = 36f;
		public virtual Vector4 margin { get; set; }

		/// <summary>An estimate of the laid-out size: half the font size per character, 1.2 lines per font size, wrapped at width.</summary>
		public virtual Vector2 GetPreferredValues(float width, float height)
		{
			float charWidth = fontSize * 0.5f, lineHeight = fontSize * 1.2f;
			float innerWidth = width - margin.x - margin.z;
			float widest = 0f;
			int lines = 0;
			foreach (string line in Regex.Replace(_text, "<[^>]*>", "").Split('\n'))
			{
				float w = line.Length * charWidth;
				int wrapped = innerWidth > 0f && w > innerWidth ? (int)MathF.Ceiling(w / innerWidth) : 1;
				widest = MathF.Max(widest, wrapped > 1 ? innerWidth : w);
				lines += wrapped;
			}
			Vector2 size = default;
			size.x = widest + margin.x + margin.z;
			size.y = lines * lineHeight;
			return size;
		}
	}
}
