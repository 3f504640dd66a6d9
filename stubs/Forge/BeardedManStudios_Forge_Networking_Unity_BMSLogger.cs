// Stand-in for Forge networking: BMSLogger (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class BMSLogger : MonoBehaviour
	{
		public static BMSLogger Instance { get; set; }
	}
}
