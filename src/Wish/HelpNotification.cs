/*
 * Shows on-screen help objectives keyed by integer IDs, keeping at most one spawned HelpObjective
 * per ID in the callers dictionary. SendNotification creates an objective or replaces its text,
 * and DisableNotification destroys it and frees the ID. The barracks cutscenes pair these calls so
 * that each training step removes the previous step's objective.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Tilemaps;
using ZeroFormatter;
using QFSW.QC;

namespace Wish
{
    public class HelpNotification : SingletonBehaviour<HelpNotification>
    {
        [SerializeField] private Transform notificationsParent;
        [SerializeField] private HelpObjective helpObjectivePrefab;

        /// <summary>
        /// Maps notification IDs to their live objective instances; an entry is removed when its
        /// object is destroyed.
        /// </summary>
        Dictionary<int, HelpObjective> callers = new Dictionary<int, HelpObjective>();

        /// <summary>
        /// These are the identifiers passed to SendNotification and DisableNotification; each value
        /// is distinct.
        /// </summary>
        public const int AirSkip = 1;
        public const int PlaceHouse = 2;
        public const int HitDummy = 3;
        public const int HitDummyAirborne = 4;
        public const int HitDummyCrossbow = 5;
        public const int OpenBulletinBoard = 6;
        public const int BreakQuarryRocks = 7;
        public const int CatchFish = 8;
        public const int CatchFishHelp = 9;
        public const int UnspentSkillpoints = 10;
        public const int UsedHoe = 11;
        public const int UsedWateringCan = 12;
        public const int FilledWateringCan = 13;
        public const int PlantSeeds = 14;

        public void SendNotification(string text, int notificationID) {
            // An ID already on screen only gets its text replaced; the text size check runs only
            // for a newly created objective.
            if (callers.TryGetValue(notificationID, out HelpObjective objective)) {
                objective.notificationTMP.text = text;
            } else {
                HelpObjective newObjective = Instantiate(helpObjectivePrefab, notificationsParent);
                newObjective.notificationTMP.text = text;
                newObjective.GetComponent<TextSizer>().CheckToUpdateTextSize();
                callers[notificationID] = newObjective;
            }
        }

        public void DisableNotification(int notificationID) {
            // IDs that are unknown or already removed are ignored.
            if (callers.TryGetValue(notificationID, out HelpObjective objective)) {
                Destroy(objective.gameObject);
                callers.Remove(notificationID);
            }
        }
    }
}
