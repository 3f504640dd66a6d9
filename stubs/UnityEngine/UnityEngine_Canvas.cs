// Stand-in for the Unity engine: Canvas (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Canvas : Behaviour
	{
		public virtual int sortingOrder { get; set; }
	}
}
