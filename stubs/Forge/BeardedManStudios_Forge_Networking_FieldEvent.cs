// Stand-in for Forge networking: FieldEvent, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public delegate void FieldEvent<T>(T field, ulong timestep);
}
