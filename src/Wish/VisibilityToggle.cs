using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
	/// <summary>
	/// The toggle beside an armor slot that chooses whether its vanity item shows.
	/// </summary>
	public class VisibilityToggle : MonoBehaviour
	{
		[SerializeField] private Toggle _toggle;

		public bool Visible { get; private set; }

		public void Intialize()
		{
			if (!_toggle) return;
			Visible = _toggle.isOn;
			_toggle.onValueChanged?.AddListener(value => Visible = value);
		}
	}
}
