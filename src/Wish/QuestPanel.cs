using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
	/// <summary>
	/// One entry of the quest log: name, description, progress, the NPC to turn in to, and the
	/// abandon and tracking buttons that QuestList wires.
	/// </summary>
	public class QuestPanel : MonoBehaviour
	{
		public TextMeshProUGUI questNameTMP;
		public TextMeshProUGUI questDescription;
		public TextMeshProUGUI questProgress;
		public TextMeshProUGUI npcName;
		public GameObject npcPortrait;
		public Image npcImage;
		public UnityEngine.UI.Button abandonButton;
		public UnityEngine.UI.Button trackingButton;

		[SerializeField] private Image _trackingImage;
		[SerializeField] private Sprite _trackedSprite;
		[SerializeField] private Sprite _untrackedSprite;

		public void SetTracking(bool tracking)
		{
			if (_trackingImage)
			{
				_trackingImage.sprite = tracking ? _trackedSprite : _untrackedSprite;
			}
		}
	}
}
