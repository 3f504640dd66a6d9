// Stand-in for Forge networking: VOIP, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity.Modules
{
	public partial class VOIP
	{
		public enum Quality
		{
		}
	}
}
