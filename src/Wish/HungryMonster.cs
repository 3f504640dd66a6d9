/*
 * A chest-based decoration acts as a monster that the player feeds by filling its selling
 * inventory. Once every slot is full, or the world progress flag in progressTokenWhenFull is set,
 * it sets that flag, advances the road-clearing quests and deactivates itself. Interact shows a
 * random line, and when that line is dismissed it loads the player's saved inventory and opens the
 * chest UI. EndInteract rechecks fullness after the UI closes. SetMeta and ReceiveNewMeta check
 * only the flag, so a monster whose flag is already set disappears as soon as its meta arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class HungryMonster : Chest, IInteractable
    {
        /// <summary>
        /// Its progressID names the world flag recording that the monster is fed. MonsterFull hands
        /// off quests only when the ID is "NorthTownMonster".
        /// </summary>
        public Progress progressTokenWhenFull;
        /// <summary>
        /// One line is picked at random each time an interaction starts.
        /// </summary>
        private static readonly List<string> responses = new List<string>()
        {
            "Gosh, this is one hungry boyo.",
            "Wow, this is one handsome fella.",
            "Wow, so handsome.",
            "Wow, so majestic.",
            "Jeez, this is one hungry boyo.",
            "Jeez, this is one chonky lad",
            "Looks like grandma's home cookin' went too far.",
        };

        protected override void Awake()
        {
            base.Awake();
            // The chest UI starts hidden until Interact opens it.
            ui.SetActive(false);
        }

        public override void Interact(int interactType)
        {
            // The dialogue starts only when neither the local interacting flag nor the shared
            // data.inUse marks the chest busy. If only interacting is set, the call does nothing.
            if (!interacting && !data.inUse)
            {
                DialogueController.Instance.SetDefaultBox("");
                DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>() { responses[Random.Range(0, responses.Count)] } }, () =>
                {
                    // This is rechecked inside the callback because the busy state can change
                    // while the dialogue is on screen.
                    if (!interacting && !data.inUse)
                    {
                        interacting = true;
                        data.inUse = true;

                        // The first feeding moves from quest 1 to quest 2. When MonsterFull later
                        // runs, it completes quest 2 and starts JourneyToWithergate1Quest.
                        if(Player.Instance.QuestList.HasQuest("ClearingTheRoad1Quest"))
                        {
                            Player.Instance.QuestList.CompleteQuest("ClearingTheRoad1Quest");
                            Player.Instance.QuestList.StartQuest("ClearingTheRoad2Quest");
                        }

                        // The inventory is saved first and then reloaded from the save, so the
                        // chest's player panel shows the current items.
                        SingletonBehaviour<GameSave>.Instance.SavePlayerInventory();
                        playerInventory.LoadInventory(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Items);
                        SetupIconEvent();
                        UIHandler.Instance.OpenUI(ui, ui.transform.parent);
                        ItemIcon.PrimaryInventory = playerInventory;
                        ItemIcon.ExternalInventory = sellingInventory;

                        SaveMeta();
                        SendNewMeta(meta);
                    }
                    else
                    {
                        AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound, .25f, 0f);
                        SingletonBehaviour<NotificationStack>.Instance.SendNotification("Someone is already using this.", 0, 0, true, false);
                    }

                }, true);
            }
            else if (data.inUse)
            {
                AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound, .25f, 0f);
                SingletonBehaviour<NotificationStack>.Instance.SendNotification("Someone is already using this.", 0, 0, true, false);
            }
        }

        public override void EndInteract(int interactType)
        {
            base.EndInteract(interactType);
            // Fullness is rechecked after the UI closes, so items placed during the interaction
            // take effect when it ends.
            UpdateFullness();
        }

        public override InteractionInfo InteractionPoint
        {
            get
            {
                // The point sits size.x/6 to the right and sin 45° ≈ 0.707 up and toward negative
                // z; for example, size.x 3 gives an x offset of 0.5.
                InteractionInfo info = new InteractionInfo()
                {
                    transform = transform,
                    interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) + (new Vector3(0f, Mathf.Sin(45f * Mathf.Deg2Rad), -Mathf.Sin(45f * Mathf.Deg2Rad))),
                    interactionText = new List<string>() { "Snaccoon" }
                };
                return info;
            }
        }

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);
            // Only the flag is checked here, not the slots.
            if(CheckForProgress())
            {
                MonsterFull();
            }
        }

        public override void ReceiveNewMeta(byte[] newMeta)
        {
            base.ReceiveNewMeta(newMeta);
            if(CheckForProgress())
            {
                MonsterFull();
            }
        }

        public void UpdateFullness()
        {
            // Either condition counts as full. For example, with one empty slot among four and the
            // flag unset, MonsterHungry runs.
            if (CheckIfMonsterFull()|| CheckForProgress())
            {
                MonsterFull();
            }
            else
            {
                MonsterHungry();
            }
        }

        private bool CheckIfMonsterFull()
        {
            // Returns false at the first slot that isn't full; with an empty Items list the loop
            // never runs and the result is true.
            foreach(SlotItemData data in sellingInventory.Items)
            {
                if(!sellingInventory.IsSlotFull(data.slotNumber))
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckForProgress()
        {
            if(SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(progressTokenWhenFull.progressID))
            {
                return true;
            }
            return false;
        }

        private void MonsterFull()
        {
            Debug.Log("Monster is full");
            // The flag is written only when it is unset, so repeated calls do not write it again.
            if(!SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(progressTokenWhenFull.progressID))
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld(progressTokenWhenFull.progressID, true, true);
            }

            if(progressTokenWhenFull.progressID == "NorthTownMonster")
            {
                // These are separate ifs, so JourneyToWithergate1Quest is started once for each
                // road-clearing quest the player holds.
                if(Player.Instance.QuestList.HasQuest("ClearingTheRoad1Quest"))
                {
                    Player.Instance.QuestList.CompleteQuest("ClearingTheRoad1Quest");
                    Player.Instance.QuestList.StartQuest("JourneyToWithergate1Quest");
                }
                if (Player.Instance.QuestList.HasQuest("ClearingTheRoad2Quest"))
                {
                    Player.Instance.QuestList.CompleteQuest("ClearingTheRoad2Quest");
                    Player.Instance.QuestList.StartQuest("JourneyToWithergate1Quest");
                }
            }

            // Deactivating the monster hides it from the world, but both cutscenes still find it
            // because they search inactive children too.
            gameObject.SetActive(false);
        }

        private void MonsterHungry()
        {
            Debug.Log("Monster is hungry");
            // The flag is cleared only when it is currently set.
            if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(progressTokenWhenFull.progressID))
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld(progressTokenWhenFull.progressID, false, true);
            }
        }
    }
}
