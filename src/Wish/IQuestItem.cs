/*
 * Exposes a GameObject and QuestAsset, and loads a given Quest into the implementer.
 */
using UnityEngine;

namespace Wish
{
	public interface IQuestItem
	{
		GameObject GameObject { get; }
		QuestAsset Quest { get; }
		void LoadQuest(Quest questToLoad);
	}
}
