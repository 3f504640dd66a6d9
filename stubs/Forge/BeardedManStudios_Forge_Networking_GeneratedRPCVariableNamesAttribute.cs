// Stand-in for Forge networking: GeneratedRPCVariableNamesAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial class GeneratedRPCVariableNamesAttribute : Attribute
	{
		public GeneratedRPCVariableNamesAttribute(string jsonData) { }
	}
}
