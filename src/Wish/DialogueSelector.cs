/*
 * Picks dialogue text from lists gated by progress flags stored in GameSave. One overload takes
 * the highest-priority selection whose tokens are all unlocked and returns a random text from it.
 * The other returns the first unread cycle whose relationship requirement is met.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	public class DialogueSelector {
		public static TextAsset GetText(ref List<DialogueSelection> dialogueSelections) {
			if (dialogueSelections == null || dialogueSelections.Count <= 0)
				return null;
				
			// The first entry is the fallback and is taken without checking its tokens. A later
			// entry replaces it only if its priority is strictly higher and all its tokens are
			// set, so priorities 1, 3, 3 with all tokens unlocked pick the second entry.
			DialogueSelection max = dialogueSelections[0];
			foreach (DialogueSelection selection in dialogueSelections) {
				if (selection.priority > max.priority) {
					bool unlocked = true;
					foreach (Progress t in selection.characterProgressTokens) {
						// Null tokens are skipped; character tokens are checked first, and world
						// tokens only if every character token passed.
						if (t && !SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(t.progressID)) {
							unlocked = false;
							break;
						}
					}
					if (unlocked) {
						foreach (Progress t in selection.worldProgressTokens) {
							if (t && !SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(t.progressID)) {
								unlocked = false;
								break;
							}
						}
					}
					if (unlocked)
						max = selection;
				}
			}
			if (max?.text == null || max.text.Count <= 0)
				return null;
			// Random.Range with int bounds excludes the upper bound, so any index from 0 to
			// Count−1 can be chosen.
			return max.text[Random.Range(0,max.text.Count)];
		}
		public static TextAsset GetText(ref List<DialogueCycle> dialogueCycles, string npcName, out DialogueCycle selectedCycle) {
			if (dialogueCycles == null || dialogueCycles.Count <= 0) {
				selectedCycle = null;
				return null;
			}
			
			foreach (DialogueCycle cycle in dialogueCycles) {
				if (cycle == null || cycle.text == null)
					continue;
				// A cycle counts as already read when a character progress flag named after its
				// text asset is set. Cycles are tried in list order, and nulls are skipped.
				if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(cycle.text.name)) {
					// A requirement of 0 or below always passes. Otherwise the NPC must have a
					// relationship entry at least that high, so requirement 5 with relationship 4
					// is skipped.
					if (cycle.relationshipRequirement <= 0 || 
						(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships.ContainsKey(npcName) &&
							SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships[npcName] >= cycle.relationshipRequirement)) 
							{
								selectedCycle = cycle;
								return cycle.text;
							}
				}
			}
			selectedCycle = null;
			return null;
		}
	}
	[System.Serializable]
	public class DialogueSelection {
		public int priority = 1;
		public List<Progress> characterProgressTokens;
		public List<Progress> worldProgressTokens;
		public List<TextAsset> text;
	}
	[System.Serializable]
	public class DialogueCycle {
		public int relationshipRequirement = 0;
		public TextAsset text;
		public List<DialogueSelection> oneLiners;
	}
}
