// Stand-in for the Unity engine: Button (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class Button : Selectable
	{
		public virtual UnityEvent onClick { get; set; }
	}
}
