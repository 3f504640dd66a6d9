// Stand-in for Forge networking: BMSUnityExtensions (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public static partial class BMSUnityExtensions
	{
		public static bool UnityNear<T>(this T self, T other, float threshold) { throw new System.NotImplementedException(); }
	}
}
