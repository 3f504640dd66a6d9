// Stand-in for the Unity engine: EventTrigger (each pointer event invokes the entries of its kind, in list order).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType
	{
		PointerEnter,
		PointerExit,
		PointerDown,
		/// <summary>
		/// No handler in this stub runs entries of this kind, so they never fire, while Unity's
		/// EventTrigger invokes them on pointer up.
		/// </summary>
		PointerUp,
		PointerClick,
	}

	public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerClickHandler
	{
		public virtual List<EventTrigger.Entry> triggers { get; set; } = new List<Entry>();
		public partial class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
		}

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == id) entry.callback?.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}
}
