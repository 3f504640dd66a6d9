// Stand-in for the Unity engine: PointerEventData (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial class PointerEventData : BaseEventData
	{
	}
}
