// Stand-in for the Unity engine: Slider (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class Slider : Selectable
	{
		public virtual float value { get; set; }
	}
}
