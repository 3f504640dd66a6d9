// Stand-in for the Unity engine: EventTrigger (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial class EventTrigger : MonoBehaviour
	{
		public virtual List<EventTrigger.Entry> triggers { get; set; }
		public partial class Entry
		{
			public UnityEvent<BaseEventData> callback;
		}
	}
}
