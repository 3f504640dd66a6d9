// Stand-in for the Unity engine: IPointerEnterHandler, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public partial interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
