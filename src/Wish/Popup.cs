using UnityEngine;

namespace Wish
{
	/// <summary>
	/// Text shown by the tooltip when the cursor is over this UI element.
	/// </summary>
	public class Popup : MonoBehaviour
	{
		public string text;
		public string description;
	}
}
