// Stand-in for the Unity engine: Shader (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		public static void SetGlobalFloat(string name, float value) { throw new System.NotImplementedException(); }
	}
}
