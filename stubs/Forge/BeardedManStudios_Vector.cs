// Stand-in for Forge networking: Vector (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios
{
	public partial struct Vector
	{
		public Vector(float x, float y, float z) { }
	}
}
