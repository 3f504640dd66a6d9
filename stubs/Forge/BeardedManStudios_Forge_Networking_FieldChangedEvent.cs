// Stand-in for Forge networking: FieldChangedEvent, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public delegate void FieldChangedEvent(string field, object value, ulong timestep);
}
