// Stand-in for Forge networking: Receivers, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public enum Receivers
	{
		All,
		AllBuffered,
		Others,
		OthersBuffered,
		Server,
		OthersProximity,
	}
}
