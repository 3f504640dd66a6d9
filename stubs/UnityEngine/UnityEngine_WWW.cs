// Stand-in for the Unity engine: WWW (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class WWW
	{
		public WWW(string url) { }
		public virtual bool isDone { get; set; }
		public virtual Texture2D texture { get; set; }
	}
}
