// Stand-in for Forge networking: TCPClientBase (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class TCPClientBase : NetWorker
	{
		protected virtual void Initialize(string host, ushort port, bool pendCreates = true) { throw new System.NotImplementedException(); }
		public virtual void SetPort(ushort port) { throw new System.NotImplementedException(); }
	}
}
