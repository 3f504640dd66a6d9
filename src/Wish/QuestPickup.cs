/*
 * A quest-linked pickup: loading a quest hides it once its progress entry reads 1 or more, and
 * interacting hands over the item, removes it from the tile grid and writes 1 to that entry in
 * both the live quest and the save.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System;
using UnityEngine.Events;
using DG.Tweening;

namespace Wish {
	public class QuestPickup : PickupDecoration, IQuestItem {
		[SerializeField]
		private QuestAsset quest;
		[SerializeField]
		private string progressTrigger;
		public QuestAsset Quest {
			get { return quest; }
		}
		public GameObject GameObject { get { return gameObject; } }

		public void LoadQuest(Quest questToLoad) {
			if (progressTrigger.IsNullOrWhitespace())
				return;

			if (questToLoad.progress.TryGetValue(progressTrigger, out byte[] data)) {
				if (data != null) {
					// Progress is kept as raw bytes; the first four are read as a float, and 1f
					// marks the step done.
					float value = BitConverter.ToSingle(data, 0);

					if (value >= 1f)
						gameObject.SetActive(false);
				}
			}

			// Runs whether or not the pickup was hidden, or the quest had no entry for the
			// trigger.
			UpdatePosition();
		}

		public override void Interact(int interactType) {
			Player.Instance.Pickup(itemData);
			GameManager.Instance.DeleteObjectSubTile(Position, size, (int) ScenePortalManager.ActiveSceneIndex);
			// With no trigger set, the item is picked up without changing any quest progress.
			if (progressTrigger.IsNullOrWhitespace())
				return;

			Player.Instance.QuestList.GetQuest(quest.name).progress[progressTrigger] = BitConverter.GetBytes(1f);
			GameSave.Instance.CurrentSave.characterData.QuestData[quest.name][progressTrigger] = BitConverter.GetBytes(1f);

		}
    }
}
