// Stand-in for the Unity engine: Button (a click invokes onClick when it is interactable).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Button : Selectable, IPointerClickHandler
	{
		public virtual UnityEvent onClick { get; set; } = new UnityEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable()) onClick.Invoke();
		}
	}
}
