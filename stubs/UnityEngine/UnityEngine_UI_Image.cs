// Stand-in for the Unity engine: Image (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class Image : MaskableGraphic
	{
		public virtual Sprite sprite { get; set; }
		public virtual float fillAmount { get; set; }
		public virtual bool preserveAspect { get; set; }
		public virtual void SetNativeSize() { throw new System.NotImplementedException(); }
	}
}
