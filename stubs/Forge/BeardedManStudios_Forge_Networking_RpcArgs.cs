// Stand-in for Forge networking: RpcArgs (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial class RpcArgs
	{
		public virtual T GetNext<T>() { throw new System.NotImplementedException(); }
		public virtual RPCInfo Info { get; set; }
	}
}
