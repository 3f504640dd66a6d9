// Stand-in for the Unity engine: BaseEventData (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
	}
}
