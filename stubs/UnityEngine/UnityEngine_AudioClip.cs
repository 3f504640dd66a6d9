// Stand-in for the Unity engine: AudioClip, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public virtual float length { get; set; }
	}
}
