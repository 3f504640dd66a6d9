// Stand-in for the Unity engine: TextAsset (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public virtual string text { get; set; }
	}
}
