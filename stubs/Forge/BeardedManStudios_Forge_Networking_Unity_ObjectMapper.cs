// Stand-in for Forge networking: ObjectMapper (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class ObjectMapper
	{
		public static ObjectMapper Instance { get; set; }
		public virtual T Map<T>(BMSByte stream) { throw new System.NotImplementedException(); }
	}
}
