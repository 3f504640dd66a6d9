// Stand-in for the Unity engine: HideInInspector, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class HideInInspector : Attribute
	{
	}
}
