// Stand-in for the Unity engine: SerializeField, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class SerializeField : Attribute
	{
	}
}
