// Stand-in for Forge networking: GeneratedInterpolAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial class GeneratedInterpolAttribute : Attribute
	{
		public GeneratedInterpolAttribute(string jsonData) { }
	}
}
