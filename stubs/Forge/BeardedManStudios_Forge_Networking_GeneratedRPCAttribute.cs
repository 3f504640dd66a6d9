// Stand-in for Forge networking: GeneratedRPCAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial class GeneratedRPCAttribute : Attribute
	{
		public GeneratedRPCAttribute(string jsonData) { }
	}
}
