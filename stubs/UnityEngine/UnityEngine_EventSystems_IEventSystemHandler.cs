// Stand-in for the Unity engine: IEventSystemHandler, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial interface IEventSystemHandler
	{
	}
}
