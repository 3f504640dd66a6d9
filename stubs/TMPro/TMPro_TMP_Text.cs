// Stand-in for TextMeshPro: TMP_Text (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro
{
	public abstract partial class TMP_Text : MaskableGraphic
	{
		public virtual string text { get; set; }
		public virtual float fontSize { get; set; }
		public virtual Vector4 margin { get; set; }
		public virtual Vector2 GetPreferredValues(float width, float height) { throw new System.NotImplementedException(); }
	}
}
