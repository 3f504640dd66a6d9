// Stand-in for Forge networking: NetWorker (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class NetWorker
	{
		public virtual bool IsServer { get; set; }
		public virtual int ProximityDistance { get; set; }
		public virtual ulong BandwidthIn { get; set; }
		public virtual ulong BandwidthOut { get; set; }
		public virtual void FlushCreateActions(NetworkObject obj) { throw new System.NotImplementedException(); }
		public virtual NetworkingPlayer Me { get; set; }
		public virtual Dictionary<uint, NetworkObject> NetworkObjects { get; set; }
		public event PlayerEvent playerAccepted;
		public event NetworkingEvent disconnected;
	}
}
