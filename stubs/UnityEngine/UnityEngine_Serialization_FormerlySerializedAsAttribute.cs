// Stand-in for the Unity engine: FormerlySerializedAsAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Serialization
{
	public partial class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
