/*
 * Spawns quest-giver NPCs described by a serialized list of NPCSpawnInfo entries and removes them
 * again as the in-game hour changes. SpawnNPC and DespawnNPC both listen to DayCycle.OnHourChange
 * while the component is enabled. Initialize runs one spawn pass for the current hour when the
 * scene loads. The npcs dictionary, keyed by each info entry, is the shared state that tells both
 * passes whether that entry's temporary NPC already exists. Each spawned NPC gets an overridden
 * dialogue whose accept answer completes the entry's quest and starts its cutscene, if it has one.
 */
using QFSW.QC;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using WishNetworking;

namespace Wish
{
    public class NPCSpawnManager : MonoBehaviour, IInitializeOnSceneLoad
    {
        public int Order => 80;

        /// <summary>
        /// Each entry object is its own dictionary key, so two entries naming the same NPC still
        /// get separate NPCs.
        /// </summary>
        [SerializeField] List<NPCSpawnInfo> npcSpawnInfos = new List<NPCSpawnInfo>();

        Dictionary<NPCSpawnInfo, NPCAI> npcs = new Dictionary<NPCSpawnInfo, NPCAI>();

        private void OnEnable()
        {
            DayCycle.OnHourChange += SpawnNPC;
            DayCycle.OnHourChange += DespawnNPC;
        }

        private void OnDisable()
        {
            DayCycle.OnHourChange -= SpawnNPC;
            DayCycle.OnHourChange -= DespawnNPC;

            Player.Instance.RemovePauseObject("town");

            foreach (var info in npcSpawnInfos)
            {
                // Disabling destroys each entry's NPC that still exists, without waiting for its
                // hour window to close.
                NPCAI npc = npcs.TryGetValue(info, out var foundNpc) ? foundNpc : null;

                if (npc)
                {
                    SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(npc);
                }
            }
        }

        public void Initialize()
        {
            // Minute 0 is passed because SpawnNPC only checks the hour.
            SpawnNPC(DayCycle.Instance.Time.Hour, 0);
        }

        void SpawnNPC(int hour, int minute)
        {
            foreach (var info in npcSpawnInfos)
            {
                NPCAI npc = npcs.TryGetValue(info, out var foundNpc) ? foundNpc : null;

                // Unity's bool check on a destroyed NPCAI is false, so an entry whose NPC was
                // destroyed elsewhere counts as free and may spawn again.
                if (!npc)
                {
                    // The hour window is inclusive at both ends, so the default spawnTime (10, 11)
                    // spawns at hour 10 or 11. The day check waits one day after the quest's
                    // "start" progress: if that value is 3, the NPC first appears on day 4.
                    if (hour >= info.spawnTime.x && hour <= info.spawnTime.y && Player.Instance.QuestList.HasQuest(info.quest.name) && DayCycle.Day >= Player.Instance.QuestList.GetQuest(info.quest.name).GetProgress("start") + 1)
                    {
                        npc = NPCManager.Instance.InstantiateTemporaryNPC(info.npcName, info.npcLocation.location);
                        // Stored at once so DespawnNPC and OnDisable can find this NPC.
                        npcs[info] = npc;

                        npc.FacingDirection = info.npcDirection;
                        npc.QuestReadyToTurnIn(info.quest.name);
                        npc.OverrideDialogue(new DialogueNode
                        {
                            dialogueText = new List<string> { info.npcDialogueText },
                            responses = new Dictionary<int, Response>()
                            {
                                { 1, new Response
                                    {
                                        responseText = () => $"<sprite=\"quest_assets\" index=0> I'm ready!",
                                        action = () =>
                                        {
                                            // The quest is completed before the cutscene begins,
                                            // and the cutscene step is skipped when the entry has
                                            // none.
                                            Player.Instance.QuestList.CompleteQuest(info.quest.name);
                                            info.cutscene?.Begin();
                                        }
                                    }
                                },
                                { 2, new Response
                                    {
                                        responseText = () => $"I'm not ready yet.",
                                        action = () => DialogueController.Instance.CancelDialogue()
                                    }
                                },
                            }
                        });
                    }
                }
            }
        }

        private void DespawnNPC(int hour, int minute)
        {
            // Nothing is removed while a cutscene runs. An NPC whose window has closed stays until
            // a later hour change that also falls outside its window.
            if (Cutscene.Active || Cutscene.WithinMultipartCutscene)
                return;

            foreach (var info in npcSpawnInfos)
            {
                NPCAI npc = npcs.TryGetValue(info, out var foundNpc) ? foundNpc : null;

                if (npc)
                {
                    // For the default (10, 11), hour 9 or 12 removes the NPC.
                    if (hour < info.spawnTime.x || hour > info.spawnTime.y)
                    {
                        SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(npc);
                        // Dropping the key lets a later SpawnNPC call create a fresh NPC for this
                        // entry.
                        npcs.Remove(info);
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class NPCSpawnInfo
    {
        public string npcName;
        public PathDescription npcLocation;
        public Direction npcDirection = Direction.South;
        public string npcDialogueText;
        public QuestAsset quest;
        public Cutscene cutscene;
        /// <summary>
        /// x and y are the first and last hours of the inclusive spawn window.
        /// </summary>
        public Vector2Int spawnTime = new Vector2Int(10, 11);
    }
}
