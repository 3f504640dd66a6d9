using TMPro;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// The item tooltip that follows the cursor; Size is the number of lines its text takes, which
	/// callers use to offset it above the cursor.
	/// </summary>
	public class Tooltip : MonoBehaviour
	{
		public static Tooltip Instance { get; private set; }

		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private TextMeshProUGUI _description;

		public float Size { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		public void SetText(string title, string description)
		{
			if (_title) _title.text = title;
			if (_description) _description.text = description;
			Size = 1 + (description ?? "").Split('\n').Length;
		}
	}
}
