// Stand-in for the Unity engine: Texture (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public virtual FilterMode filterMode { get; set; }
	}
}
