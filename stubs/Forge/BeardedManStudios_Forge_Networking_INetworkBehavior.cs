// Stand-in for Forge networking: INetworkBehavior, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial interface INetworkBehavior
	{
	}
}
