// Stand-in for the Unity engine: CreateAssetMenuAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class CreateAssetMenuAttribute : Attribute
	{
		public virtual string fileName { get; set; }
		public virtual string menuName { get; set; }
		public virtual int order { get; set; }
	}
}
