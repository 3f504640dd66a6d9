// Stand-in for the Unity engine: Texture2D, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Texture2D : Texture
	{
	}
}
