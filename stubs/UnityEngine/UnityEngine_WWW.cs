// Stand-in for the Unity engine: WWW. Nothing is fetched; a request is done at once with a blank texture.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class WWW
	{
		public WWW(string url) { }
		public virtual bool isDone { get { return true; } }
		public virtual Texture2D texture { get; } = (Texture2D)AssetFolder.Placeholder(typeof(Texture2D), "texture");
	}
}
