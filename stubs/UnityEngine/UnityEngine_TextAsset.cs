// Stand-in for the Unity engine: TextAsset, a text file read by Resources or an asset bundle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public virtual string text { get; internal set; }
	}
}
