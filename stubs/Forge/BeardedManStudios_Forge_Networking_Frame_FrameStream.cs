// Stand-in for Forge networking: FrameStream (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Frame
{
	public abstract partial class FrameStream
	{
	}
}
