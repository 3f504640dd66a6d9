/*
 * Keeps the player's active quests as bundles of a Quest, its list panel and its tracking
 * description, keyed by QuestAsset name. StartQuest builds the UI and registers the quest in the
 * character save; for new quests it also starts the quest and shows a banner, while loading with
 * fromSave skips those steps. Update re-sorts the panels and re-checks completion every frame,
 * updating NPC turn-in icons and the tracking text. CompleteQuest and AbandonQuest remove the save
 * entry, set the quest's character flag and destroy the UI; completion waits until the rewards
 * popup is accepted.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sirenix.Utilities;

namespace Wish
{
    public class QuestList : MonoBehaviour
    {
        /// <summary>
        /// Live quests, keyed by QuestAsset name. The character save's QuestData is kept in step
        /// with it, and HasQuest checks that save data.
        /// </summary>
        public Dictionary<string, QuestBundle> questLog { get; set; } = new Dictionary<string, QuestBundle>();

        [SerializeField]
        private QuestPanel questPanelPrefab;

        [SerializeField]
        private QuestTrackingDescription questTrackingDescriptionPrefab;

        [SerializeField]
        private Transform questListPanel;

        [SerializeField]
        private Transform questTrackingPanel;

        [SerializeField]
        private CanvasGroup questStart;

        [SerializeField]
        private TextMeshProUGUI questStartNameTMP;

        /// <summary>
        /// Raised with the new Quest after a start that is not from a save.
        /// </summary>
        public static UnityAction<Quest> OnAcceptQuest;

        private void Awake()
        {
            if (Player.Instance)
            {
                // false: this first pass leaves NPC icons untouched.
                CheckQuestsForComplete(false);
            }
            else
            {
                // wait until player is set up then check
                Player.OnPlayerInitializedAsOwner += () =>
                {
                    CheckQuestsForComplete(false);
                };
            }
            // The banner stays active but transparent until StartQuest sets its alpha.
            questStart.gameObject.SetActive(true);
            questStart.alpha = 0;
        }

        private void Update()
        {
            // Runs every frame, so sorting, completion and tracking text stay current.
            CheckQuestsForComplete();
        }

        private void CheckQuestsForComplete(bool updateNPCQuestIcons = true)
        {
            var entries = questLog.Values.ToList();
            // Sort key = questType * 1000 + importance. A type with value 2 and importance 5
            // scores 2005 and sorts before a type with value 1 and importance 900 (1900), as long
            // as importance stays under 1000.
            entries = entries.OrderByDescending(x => (int)x.quest.questAsset.questType * 1000f + x.quest.questAsset.importance).ToList();
            for (int i = 0; i < entries.Count; ++i)
            {
                entries[i].questPanel.transform.SetSiblingIndex(i);
                // Each tracking description is placed one index after its panel's position.
                entries[i].questTrackingDescription.transform.SetSiblingIndex(i + 1);
            }

            foreach (var bundle in questLog.Values)
            {
                // The turn-in NPC comes from the QuestManager's asset for this quest name.
                var npc = SingletonBehaviour<NPCManager>.Instance.GetRealNPCForQuest(SingletonBehaviour<QuestManager>.Instance.GetQuest(bundle.quest.name).npcToTurnInTo);
                if (bundle.quest.CheckForCompletion(bundle.questPanel))
                {
                    bundle.complete = true;
                    if (npc && updateNPCQuestIcons)
                    {
                        npc.QuestReadyToTurnIn(bundle.quest.name);
                    }
                }
                else
                {
                    // Only the NPC whose pending turn-in is this quest has its icon cleared, so
                    // icons for other quests are kept.
                    if (npc && !string.IsNullOrEmpty(npc.QuestToTurnIn) && npc.QuestToTurnIn.Equals(bundle.quest.name))
                    {
                        if (updateNPCQuestIcons)
                        {
                            npc.QuestNotReadyToTurnIn();
                        }
                    }
                    bundle.complete = false;
                }
                string size = bundle.quest.questAsset.questType == QuestType.Main ? "<size=9.5>" : "<size=9.5>";
                string questName = bundle.quest.questAsset.questName;
                // With daysToDo 3 and 'Days' progress 2, the title gets ' (1 day left)'; at 3 it
                // gets ' (last day!)'; any other remainder, negative included, uses 'days left'.
                float days = bundle.quest.GetProgress("Days");
                if (bundle.quest.questAsset.daysToDo > 0)
                {
                    int remaining = bundle.quest.questAsset.daysToDo - (int)days;
                    if (remaining == 1)
                    {
                        questName += " (" + remaining + " day left)";
                    }
                    else if (remaining == 0)
                    {
                        questName += " (last day!)";
                    }
                    else
                    {
                        questName += " (" + remaining + " days left)";
                    }
                }

                // Built from the panel text that CheckForCompletion has just written, so the
                // tracker mirrors the requirement lines.
                bundle.questTrackingDescription.questName.text = size + "<i><color=#FFF164>" + questName + "</i>\n<size=9>" + bundle.questPanel.questProgress.text;
                bundle.questTrackingDescription.GetComponent<TextSizer>().Refresh();
            }
        }

        public void StartQuest(string questName)
        {
            StartQuest(SingletonBehaviour<QuestManager>.Instance.GetQuest(questName), null);
        }

        public void StartQuest(QuestAsset questAsset, Dictionary<string, byte[]> meta = null, bool fromSave = false)
        {
            // Null assets are ignored. A quest already in the save is not started again unless it
            // is being loaded from save.
            if (questAsset == null || (!fromSave && HasQuest(questAsset.name)))
            {
                return;
            }

            QuestPanel instance = Instantiate(questPanelPrefab, questListPanel);
            instance.questDescription.text = questAsset.questDescription;
            // Main quests cannot be abandoned.
            if (questAsset.questType != QuestType.Main)
            {
                instance.abandonButton.interactable = true;
                instance.abandonButton.onClick.AddListener(() =>
                {
                    AbandonQuest(questAsset.name);
                });
            }
            else
            {
                instance.abandonButton.interactable = false;
            }

            instance.questNameTMP.text = questAsset.questName;

            // The NPC portrait and name are shown only when NPCManager has an image for the
            // turn-in NPC.
            if (SingletonBehaviour<NPCManager>.Instance.npcImages.TryGetValue(questAsset.npcToTurnInTo, out var sprite))
            {
                instance.npcPortrait.SetActive(true);
                instance.npcImage.sprite = sprite;
                instance.npcImage.SetNativeSize();
                instance.npcName.gameObject.SetActive(true);
                instance.npcName.text = questAsset.npcToTurnInTo;
            }
            else
            {
                instance.npcName.gameObject.SetActive(false);
                instance.npcPortrait.SetActive(false);
            }


            var description = Instantiate(questTrackingDescriptionPrefab, questTrackingPanel);
            // Assignment rather than Add, so a repeated start from save replaces the existing
            // bundle. A null meta gets a fresh dictionary.
            questLog[questAsset.name] = new QuestBundle()
            {
                quest = questAsset.GenerateQuest(meta == null ? new Dictionary<string, byte[]>() : meta),
                questPanel = instance,
                questTrackingDescription = description,
                complete = false
            };

            // The save entry must exist before the SetProgress call below writes into it. An entry
            // already loaded from a save is kept.
            if (!SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.ContainsKey(questAsset.name))
            {
                SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.Add(questAsset.name, questLog[questAsset.name].quest.progress);
            }

            if (!fromSave)
            {
                // New quests start out tracked.
                questLog[questAsset.name].quest.SetProgress("tracking", 1);

                questStartNameTMP.text = questAsset.questName;
                questStart.alpha = 1;
                // The banner appears at full alpha, then fades out over 2 seconds after a 4-second
                // delay.
                questStart.DOFade(0, 2f).SetDelay(4);

                // Grants the accept items and records the kill and day baselines.
                questLog[questAsset.name].quest.StartQuest();
                SingletonBehaviour<QuestManager>.Instance.UpdateQuestItems();
                OnAcceptQuest?.Invoke(questLog[questAsset.name].quest);
            }
            else
            {
                questLog[questAsset.name].quest.StartQuestFromSave();
            }


            // For quests loaded from save, tracking comes from stored progress and defaults to off
            // when absent.
            bool tracking = questLog[questAsset.name].quest.GetProgress("tracking") > 0;
            instance.SetTracking(tracking);
            instance.trackingButton.onClick.AddListener(() =>
            {
                TrackQuest(questAsset.name);
            });
            description.gameObject.SetActive(tracking);
        }

        public bool HasQuest(string quest)
        {
            // Answers from the save's QuestData, whose entries StartQuest adds and CompleteQuest
            // and AbandonQuest remove.
            return SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.ContainsKey(quest);
        }

        public bool HasQuestOrCompletedQuest(string quest)
        {
            return HasQuest(quest) || QuestComplete(quest);
        }
        /// <summary>
        /// True only when the save holds the quest and it is either marked complete in questLog or,
        /// if not in questLog, has its character flag set.
        /// </summary>
        public bool HasQuestAndCompletedQuest(string quest)
        {
            return HasQuest(quest) && QuestComplete(quest);
        }

        public Quest GetQuest(string quest)
        {
            // Throws KeyNotFoundException for quests not in questLog.
            return questLog[quest].quest;
        }

        public bool QuestComplete(string quest)
        {
            // Live quests report their latest completion check. Others fall back to the character
            // flag, which both completion and abandonment set.
            if(questLog.ContainsKey(quest))
            {
                return questLog[quest].complete;
            }
            return SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(quest);
        }

        public void CompleteQuest(string quest, UnityAction onAccept = null)
        {
            if (!questLog.ContainsKey(quest))
            {
                return;
            }
            // These two quest names show the end-of-game text as soon as completion starts, before
            // the rewards are accepted.
            if (quest == "TheMysteryOfNelvari4Quest" || quest == "ConfrontingDynus4Quest")
            {
                var endOfGameText = Player.Instance.GetComponentInChildren<EndOfGameText>(true);
                if (endOfGameText)
                {
                    endOfGameText.gameObject.SetActive(true);
                }
            }
            // Appended after the caller's action, so cleanup runs last: after TurnInQuest and
            // after the caller's callback.
            onAccept += () =>
            {
                if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.ContainsKey(quest))
                {
                    SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.Remove(quest);
                }
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(quest, true);
                Destroy(questLog[quest].questPanel.gameObject);
                Destroy(questLog[quest].questTrackingDescription.gameObject);
                questLog.Remove(quest);
            };
            // Nothing is removed until the rewards popup is accepted.
            questLog[quest].quest.CompleteQuest(Player.Instance, onAccept);
        }

        public void AbandonQuest(string quest)
        {
            // The quest must be in questLog. Because this sets the same character flag as
            // completion, QuestComplete reports true afterwards.
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.ContainsKey(quest))
            {
                SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData.Remove(quest);
            }
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(quest, true);
            Destroy(questLog[quest].questPanel.gameObject);
            Destroy(questLog[quest].questTrackingDescription.gameObject);
            // The turn-in NPC's ready icon is cleared.
            var npc = SingletonBehaviour<NPCManager>.Instance.GetNPC(SingletonBehaviour<QuestManager>.Instance.GetQuest(quest).npcToTurnInTo);
            if (npc)
            {
                npc.QuestNotReadyToTurnIn();
            }
            questLog.Remove(quest);
        }

        public void TrackQuest(string quest)
        {
            // Toggles the stored 'tracking' value between 0 and 1, then shows or hides the tracker
            // and updates the panel to match.
            bool track = questLog[quest].quest.GetProgress("tracking") > 0;
            track = !track;
            questLog[quest].quest.SetProgress("tracking", track ? 1 : 0);
            questLog[quest].questTrackingDescription.gameObject.SetActive(track);
            questLog[quest].questPanel.SetTracking(track);
        }
    }
}
