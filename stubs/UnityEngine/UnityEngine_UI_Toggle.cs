// Stand-in for the Unity engine: Toggle (onValueChanged is invoked when isOn changes; a click flips it).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Toggle : Selectable, IPointerClickHandler
	{
		private bool _isOn;
		public virtual bool isOn
		{
			get => _isOn;
			set
			{
				if (_isOn == value) return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
		public virtual UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();
		public virtual void SetIsOnWithoutNotify(bool value) { _isOn = value; }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable()) isOn = !isOn;
		}
	}
}
