// Stand-in for Forge networking: JSONBinaryTag, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.SimpleJSON
{
	public enum JSONBinaryTag
	{
	}
}
