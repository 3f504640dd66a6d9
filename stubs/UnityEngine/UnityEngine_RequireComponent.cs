// Stand-in for the Unity engine: RequireComponent, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public partial class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}
