/*
 * Drives one bulletin board in the world: interacting opens its post-it UI and ending the
 * interaction closes it. Initialize reads the saved accepted flags for the board and fills up to
 * two TaskPostit slots from BulletinBoardManager, dimming accepted ones and setting the quest
 * icon. A post-it click calls OpenTaskPopup; the TaskPopup then accepts the quest, closes itself
 * and calls Initialize again to refresh the board. Boards with inOrder unset show a Coming Soon
 * dialogue instead of the UI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class BulletinBoard : Entity, IInteractable, IInitializeOnSceneLoad
    {
        [SerializeField] private BulletinBoardType bulletinBoardType;
        [SerializeField] private GameObject ui;
        [SerializeField] private TaskPostit task1;
        [SerializeField] private TaskPostit task2;
        [SerializeField] private TaskPopup taskPopup;
        [SerializeField] private bool inOrder;
        
        private NPCQuestIcons questIcons;
        private bool uiOpen;
        /// <summary>
        /// Starts with the UI and the popup hidden so that uiOpen matches what is shown.
        /// </summary>
        protected override void Awake()
        {
            questIcons = GetComponentInChildren<NPCQuestIcons>();
            ui.SetActive(false);
            uiOpen = false;
            CloseTaskPopup();
        }

        public void Interact(int interactType)
        {
            OpenUI();
        }

        public void EndInteract(int interactType)
        {
            CloseUI();
        }

        public void Target()
        {
        }

        public void UnTarget()
        {
        }
        
        public Transform Transform => transform;
        /// <summary>
        /// Built fresh on each read from the current transform position plus a fixed offset, so it
        /// follows the board if it moves.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo()
        {
            transform = transform, interactionText = new List<string>() { "Open" }, interactionPoint = transform.position + new Vector3(4.6666665f, -0.005f, -0.005f) + new Vector3(0f, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO)
        };
        protected void OpenUI()
        {
            // A second open is ignored while uiOpen is set, and each open also hides any popup
            // left from before.
            if (inOrder)
            {
                if (uiOpen)
                {
                    return;
                }
                ui.SetActive(true);
                uiOpen = true;
                CloseTaskPopup();
            }
            else
            {
                // Boards with inOrder unset only show this line. Its close callback runs
                // EndInteract, which reaches CloseUI and returns early because uiOpen was never
                // set.
                DialogueController.Instance.SetDefaultBox("");
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string>
                    {
                        "Coming Soon"
                    }
                }, () =>
                {
                    EndInteract(0);
                }, true, false);
            }
        }
        public virtual void CloseUI()
        {
            if (!uiOpen)
            {
                return;
            }
            ui.SetActive(false);
            uiOpen = false;
            // The help notification is turned off only once both of this board's tasks have been
            // accepted.
            if (GameSave.Instance.GetProgressBoolCharacter("Accepted" + bulletinBoardType + "Task" + 0) &&
                GameSave.Instance.GetProgressBoolCharacter("Accepted" + bulletinBoardType + "Task" + 1))
            {
                HelpNotification.Instance.DisableNotification(HelpNotification.OpenBulletinBoard);
                GameSave.Instance.SetProgressBoolCharacter("OpenedBulletinBoard", true);
            }

            GameSave.Instance.SetProgressBoolCharacter("OpenedBulletinBoard", true);
            CloseTaskPopup();
        }

        public void Initialize()
        {
            // Keys must match those written by BulletinBoardManager.GenerateDailyTasks and
            // TaskPopup.AcceptQuest, for example AcceptedSunHavenTask0 for the first SunHaven
            // task. A post-it is interactable only while its task is not yet accepted, and the
            // quest icon shows ready while at least one task is not accepted.
            switch (bulletinBoardType)
            {
                case BulletinBoardType.SunHaven:
                case BulletinBoardType.Withergate:
                case BulletinBoardType.Nelvari:
                    var task1Completed = GameSave.Instance.GetProgressBoolCharacter("Accepted" + bulletinBoardType + "Task" + 0);
                    var task2Completed = GameSave.Instance.GetProgressBoolCharacter("Accepted" + bulletinBoardType + "Task" + 1);
                    if (task1)
                    {
                        task1.SetupPostit(BulletinBoardManager.Instance.GetTask(0, bulletinBoardType), this, !task1Completed, 0);
                    }
                    if (task2)
                    {
                        task2.SetupPostit(BulletinBoardManager.Instance.GetTask(1, bulletinBoardType), this, !task2Completed, 1);
                    }
                    
                    if (!task1Completed || !task2Completed)
                    {
                        questIcons.QuestReady();
                    }
                    else
                    {
                        questIcons.NoQuest();
                    }
                    break;
                case BulletinBoardType.Barracks:
                    // The Barracks board has a single slot and reads the BarracksCommission0 key,
                    // which TaskPopup.AcceptQuest writes for index 0.
                    var barracksCompleted = GameSave.Instance.GetProgressBoolCharacter("BarracksCommission" + 0);
                    if (task1)
                    {
                        task1.SetupPostit(BulletinBoardManager.Instance.GetBarracksTask(), this, !barracksCompleted, 0);
                    }

                    if (!barracksCompleted)
                    {
                        questIcons.QuestReady();
                    }
                    else
                    {
                        questIcons.NoQuest();
                    }
                    break;
            }
        }
        /// <summary>
        /// Called by a TaskPostit click. The index is the slot number used to build the accepted
        /// key when the quest is taken.
        /// </summary>
        public void OpenTaskPopup(QuestAsset quest, int index)
        {
            taskPopup.gameObject.SetActive(true);
            taskPopup.SetupPostit(quest, this, index, bulletinBoardType);
        }

        public void CloseTaskPopup()
        {
            taskPopup.gameObject.SetActive(false);
        }
        public int Order => 3;
    }
}
