// Stand-in for the Unity engine: Behaviour (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		public virtual bool enabled { get; set; }
		public virtual bool isActiveAndEnabled { get; set; }
	}
}
