// Stand-in for Forge networking: Receivers (skeleton; members the game calls).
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
