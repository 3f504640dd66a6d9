/*
 * Resets the character's progress flags for multi-part cutscenes so that a group is either fully
 * complete or fully cleared. If any flag in a group is unset, every flag in that group is set to
 * false, so the sequence replays from its first part. It runs on the component's Awake and can
 * also be called statically. It also turns on ReadNelvariBook once any later Nelvari quest flag is
 * present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class CutsceneProgressManager : MonoBehaviour
    {
		private void Awake()
		{
			HandleCutsceneProgress();
		}

		public static void HandleCutsceneProgress()
        {
            // Barracks group, written out by hand: for example, if parts 1 and 2 are true and part
            // 3 is false, all four parts are cleared.
            if (!GameSave.Instance.GetProgressBoolCharacter("BarracksIntroCutscene1") ||
                !GameSave.Instance.GetProgressBoolCharacter("BarracksIntroCutscene2") ||
                !GameSave.Instance.GetProgressBoolCharacter("BarracksIntroCutscene3") ||
                !GameSave.Instance.GetProgressBoolCharacter("BarracksIntroCutscene4"))
            {
                GameSave.Instance.SetProgressBoolCharacter("BarracksIntroCutscene1", false);
                GameSave.Instance.SetProgressBoolCharacter("BarracksIntroCutscene2", false);
                GameSave.Instance.SetProgressBoolCharacter("BarracksIntroCutscene3", false);
                GameSave.Instance.SetProgressBoolCharacter("BarracksIntroCutscene4", false);
            }

            if (!GameSave.Instance.GetProgressBoolCharacter("QuarryCutscene1") ||
                !GameSave.Instance.GetProgressBoolCharacter("QuarryCutscene2"))
            {
                GameSave.Instance.SetProgressBoolCharacter("QuarryCutscene1", false);
                GameSave.Instance.SetProgressBoolCharacter("QuarryCutscene2", false);
            }

            // This only ever sets ReadNelvariBook to true and never clears it.
            if (GameSave.Instance.GetProgressBoolCharacter("TheMysteryOfNelvari2Quest") ||
                GameSave.Instance.GetProgressBoolCharacter("TheMysteryOfNelvari3Quest") ||
                GameSave.Instance.GetProgressBoolCharacter("TheMysteryOfNelvari4Quest"))
            {
                GameSave.Instance.SetProgressBoolCharacter("ReadNelvariBook", true);
            }

            // The beach and bulletin groups use the shared helper, which applies the same
            // all-or-nothing rule as the hand-written groups above.
            List<string> beachCutscene = new List<string>();
            beachCutscene.Add("BeachIntroCutscene1");
            beachCutscene.Add("BeachIntroCutscene2");
            CheckForGroupCutsceneProgress(beachCutscene);

			List<string> bulletinCutscene = new List<string>();
			bulletinCutscene.Add("BulletinBoardCutscene1");
			bulletinCutscene.Add("BulletinBoardCutscene2");
			CheckForGroupCutsceneProgress(bulletinCutscene);
		}

        /// <summary>
        /// Stops at the first unset ID, clears every ID in the list, and returns; if all are set or
        /// the list is empty, nothing changes.
        /// </summary>
        private static void CheckForGroupCutsceneProgress(List<string> progressIDs)
        {
            foreach (var progressID in progressIDs)
            {
                if (!GameSave.Instance.GetProgressBoolCharacter(progressID))
                {
                    foreach (var item in progressIDs)
                    {
						GameSave.Instance.SetProgressBoolCharacter(item, false);
                    }
                    return;
                }
            }
        }
    }
}
