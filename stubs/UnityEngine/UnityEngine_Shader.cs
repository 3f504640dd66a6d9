// Stand-in for the Unity engine: Shader (global values kept and read back).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		private static readonly Dictionary<string, float> GlobalFloats = new Dictionary<string, float>();
		public static void SetGlobalFloat(string name, float value) { GlobalFloats[name] = value; }
		public static float GetGlobalFloat(string name) { return GlobalFloats.TryGetValue(name, out float f) ? f : 0f; }
	}
}
