// Stand-in for the Unity engine: LayoutElement (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class LayoutElement : UIBehaviour
	{
		public virtual float minWidth { get; set; }
	}
}
