using System;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
	/// <summary>
	/// One node of a profession's skill tree. Its state is saved in the profession's nodes by the
	/// stable hash of nodeName; multiplayer nodes tell the other players when they change.
	/// </summary>
	public class SkillNode : MonoBehaviour
	{
		public static Action<int, bool> onSetSkillNode;

		public string nodeName;
		public bool multiplayer;

		[SerializeField] private UnityEngine.UI.Button _button;
		[SerializeField] private Image _image;
		[SerializeField] private Sprite _activeSprite;
		[SerializeField] private Sprite _inactiveSprite;

		public ProfessionType profession { get; set; }
		public bool active { get; private set; }

		private void Awake()
		{
			if (_button)
			{
				_button.onClick.AddListener(Learn);
			}
		}

		/// <summary>
		/// Spends a skill point of the profession on this node, when one is free.
		/// </summary>
		private void Learn()
		{
			if (active || !Skills.AvailableSkillPoint(profession))
			{
				return;
			}
			GameSave.Instance.SetProgressBoolCharacter("SpentSkillpoint", true);
			SetActive(true, true);
		}

		/// <summary>
		/// Sets and saves the node; with notify a multiplayer node raises onSetSkillNode when its
		/// state changes.
		/// </summary>
		public void SetActive(bool active, bool notify)
		{
			bool changed = this.active != active;
			this.active = active;
			if (GameSave.CurrentCharacter.Professions.TryGetValue(profession, out Profession data))
			{
				data.SetNode(nodeName, active);
			}
			if (_image)
			{
				_image.sprite = active ? _activeSprite : _inactiveSprite;
			}
			if (notify && changed && multiplayer)
			{
				onSetSkillNode?.Invoke(Utilities.GetStableHashCode(nodeName), active);
			}
		}
	}
}
