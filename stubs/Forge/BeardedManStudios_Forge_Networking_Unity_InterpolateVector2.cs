// Stand-in for Forge networking: InterpolateVector2 (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class InterpolateVector2 : Interpolated<Vector2>
	{
	}
}
