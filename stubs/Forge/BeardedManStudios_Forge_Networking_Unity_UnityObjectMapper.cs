// Stand-in for Forge networking: UnityObjectMapper (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class UnityObjectMapper
	{
		public static UnityObjectMapper Instance { get; set; }
		public virtual void MapBytes(BMSByte bytes, object value) { throw new System.NotImplementedException(); }
		public virtual T Map<T>(BMSByte stream) { throw new System.NotImplementedException(); }
	}
}
