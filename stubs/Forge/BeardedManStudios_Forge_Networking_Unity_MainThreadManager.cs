// Stand-in for Forge networking: MainThreadManager (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class MainThreadManager : MonoBehaviour
	{
		public static MainThreadManager Instance { get; set; }
		public static void Run(Action action) { throw new System.NotImplementedException(); }
		public static void Run(Action action, MainThreadManager.UpdateType updateType) { throw new System.NotImplementedException(); }
		public enum UpdateType
		{
			FixedUpdate,
		}
	}
}
