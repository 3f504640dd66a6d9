using UnityEngine;

namespace Wish
{
	/// <summary>
	/// The highlight frame that the UI moves onto the selected image.
	/// </summary>
	public class Selector : MonoBehaviour
	{
		public void DisableSelector()
		{
			gameObject.SetActive(false);
		}

		public void SetSelectionOnImage(RectTransform image)
		{
			gameObject.SetActive(true);
			transform.position = image.position;
		}
	}
}
