/*
 * Shows one help tooltip at a time and queues the rest by integer ID. SendNotification either
 * shows the text at once, spawning arrow objects placed at target transforms, or queues it when
 * another notification is already shown. CompleteNotification then hides the current one and shows
 * the next queued entry, or drops a queued entry by its ID. Update moves each spawned arrow to its
 * target's position plus its offset every frame. The state they share is currentNotificationID,
 * where 0 means nothing is shown, and the queue of pending text, arrow instructions and IDs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine.UI;

namespace Wish
{
    public class HelpTooltips : SingletonBehaviour<HelpTooltips>
    {
        /// <summary>
        /// Fixed notification IDs; each is above 0, the value that marks that no notification is
        /// shown.
        /// </summary>
        public const int PutInSpell = 1;
        public const int EquippedKeepsake = 2;
        public const int SelectedHouse = 3;
        
        [SerializeField] private Transform tooltip;
        [SerializeField] private TextMeshProUGUI tooltipTMP;
        [SerializeField] private Transform arrowsContainer;
        [SerializeField] private GameObject arrowPrefab;
        [SerializeField] private Sprite upArrow;
        [SerializeField] private Sprite downArrow;
        [SerializeField] private Sprite leftArrow;
        [SerializeField] private Sprite rightArrow;

        /// <summary>
        /// ID of the tooltip now shown, or 0 when it is hidden; while it is above 0, new
        /// notifications are queued.
        /// </summary>
        private int currentNotificationID;
        
        /// <summary>
        /// Each spawned arrow paired with the instruction it was made from, so Update can keep
        /// following that target transform and offset.
        /// </summary>
        private List<(GameObject, (Transform, Vector3, Direction))> arrows = new List<(GameObject, (Transform, Vector3, Direction))>();
        
        /// <summary>
        /// Pending notifications in arrival order; SendNotification refuses an ID that is already
        /// here or shown, so each ID appears at most once.
        /// </summary>
        private Queue<(string, List<(Transform, Vector3, Direction)>, int)> notificationQueue = new Queue<(string, List<(Transform, Vector3, Direction)>, int)>();
        
        void Awake()
        {
            tooltip.gameObject.SetActive(false);
            ResetArrows();
        }

        void Update()
        {
            foreach (var arrowInfo in arrows)
            {
                // Unity's null check is also true for a destroyed target, so the arrow hides
                // instead of following a transform that is gone.
                if (arrowInfo.Item2.Item1 != null)
                {
                    arrowInfo.Item1.SetActive(true);
                    arrowInfo.Item1.transform.position = arrowInfo.Item2.Item1.transform.position + arrowInfo.Item2.Item2;
                }
                else
                {
                    arrowInfo.Item1.SetActive(false);
                }
            }
        }

        [Button]
        public void SendTestNotification(int id)
        {
            SendNotification("test" + id, null, id);
        }

        [Button]
        public void DisableTestNotification(int id)
        {
            CompleteNotification(id);
        }

        public void SendNotification(string text, List<(Transform, Vector3, Direction)> arrowInstructions, int notificationID)
        {
            // Sending an ID that is shown or queued does nothing: sending 2 twice while 1 is shown
            // queues 2 only once.
            if (currentNotificationID == notificationID)
                return;

            foreach (var queuedNotification in notificationQueue)
            {
                if (queuedNotification.Item3 == notificationID)
                    return;
            }
            
            // Another notification is visible, so this one waits until CompleteNotification
            // finishes the current ID.
            if (currentNotificationID > 0)
            {
                QueueNotification(text, arrowInstructions, notificationID);
                return;
            }
            
            // The previous notification's arrows are destroyed before any new ones are made.
            ResetArrows();
            tooltipTMP.text = text;
            tooltip.GetComponent<TextSizer>().CheckToUpdateTextSize();
            tooltip.gameObject.SetActive(true);

            if (arrowInstructions != null)
            {
                foreach (var arrowInstruction in arrowInstructions)
                {
                    GameObject arrowGO = Instantiate(arrowPrefab, arrowsContainer);
                    Image arrowImage = arrowGO.GetComponentInChildren<Image>();
                    Sprite arrowSprite = downArrow;
                    arrowImage.sprite = arrowSprite;
                    // A null target still gets an arrow object, kept hidden, so Update treats it
                    // the same way as the others.
                    if (arrowInstruction.Item1 != null)
                    {
                        arrowGO.SetActive(true);
                        arrowGO.transform.position = arrowInstruction.Item1.transform.position + arrowInstruction.Item2;
                    }
                    else
                    {
                        arrowGO.SetActive(false);
                    }
                    arrows.Add((arrowGO, arrowInstruction));
                }
            }
            // Set last, after the tooltip and arrows are built, so this ID now counts as shown.
            currentNotificationID = notificationID;
        }

        public void CompleteNotification(int notificationID)
        {
            // Completing the shown ID hands the display to the next queued entry; any other ID
            // only removes that entry from the queue.
            if (notificationID == currentNotificationID)
            {
                currentNotificationID = 0;
                if (notificationQueue.Count > 0)
                {
                    // currentNotificationID is already 0 here, so SendNotification shows this
                    // entry at once instead of queuing it again.
                    var nextNotification = notificationQueue.Dequeue();
                    SendNotification(nextNotification.Item1, nextNotification.Item2, nextNotification.Item3);
                }
                else
                {
                    tooltip.gameObject.SetActive(false);
                    ResetArrows();
                }
            }
            else
            {
                // A Queue cannot remove an element from its middle, so it is copied to a list,
                // filtered, and rebuilt in the same order.
                var notificationList = notificationQueue.ToList();
                for (int i = 0; i < notificationList.ToArray().Length; i++)
                {
                    if (notificationList.ToArray()[i].Item3 == notificationID)
                    {
                        notificationList.RemoveAt(i);
                    }
                }

                notificationQueue = new Queue<(string, List<(Transform, Vector3, Direction)>, int)>();
                foreach (var notification in notificationList)
                {
                    notificationQueue.Enqueue(notification);
                }
            }
        }

        /// <summary>
        /// Destroys every arrow object and empties the list; called before new text is shown and
        /// when the last notification completes.
        /// </summary>
        private void ResetArrows()
        {
            foreach (var arrow in arrows)
            {
                Destroy(arrow.Item1);
            }
            arrows.Clear();
        }

        private void QueueNotification(string text, List<(Transform, Vector3, Direction)> arrowInstructions, int notificationID)
        {
            // Only reached from SendNotification, after its duplicate checks.
            notificationQueue.Enqueue((text, arrowInstructions, notificationID));
        }
    }
}
