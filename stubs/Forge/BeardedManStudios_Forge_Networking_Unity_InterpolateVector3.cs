// Stand-in for Forge networking: InterpolateVector3 (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class InterpolateVector3 : Interpolated<Vector3>
	{
	}
}
