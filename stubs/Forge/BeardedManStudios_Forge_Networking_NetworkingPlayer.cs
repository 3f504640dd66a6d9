// Stand-in for Forge networking: NetworkingPlayer (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial class NetworkingPlayer
	{
		public virtual uint NetworkId { get; set; }
		public virtual Vector ProximityLocation { get; set; }
		public event NetworkingEvent disconnected;
	}
}
