/*
 * Chooses and stores each board's daily quests and the weekly barracks commission as quest names
 * in the character save, and hands them back as QuestAsset objects. Start generates the three town
 * boards once a locally owned player exists, because candidate checks read the player's quest
 * list. Choosing shuffles a board's pool and takes the first quest that is not already picked, not
 * already held by the player, and has all its character and world progress requirements met.
 * GetTask and GetBarracksTask regenerate lazily when the saved name is blank.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class BulletinBoardManager : SingletonBehaviour<BulletinBoardManager>
    {
        [SerializeField] private List<QuestAsset> sunHavenBulletinBoardQuests;
        [SerializeField] private List<QuestAsset> withergateBulletinBoardQuests;
        [SerializeField] private List<QuestAsset> nelvariBulletinBoardQuests;
        [SerializeField] private List<QuestAsset> barracksCommissionQuests;
        private Dictionary<BulletinBoardType, List<QuestAsset>> currentTasks = new();

        private List<QuestAsset> currentSunHavenTasks;
        private List<QuestAsset> currentBarracksTasks;

        /// <summary>
        /// If no player exists yet, generation waits for the owner-initialized event, because
        /// GenerateViableTask reads Player.Instance.QuestList.
        /// </summary>
        private void Start()
        {
            if (Player.Instance)
            {
                GenerateDailyTasks(BulletinBoardType.SunHaven);
                GenerateDailyTasks(BulletinBoardType.Nelvari);
                GenerateDailyTasks(BulletinBoardType.Withergate);
            }
            else
            {
                Player.OnPlayerInitializedAsOwner += () =>
                {
                    GenerateDailyTasks(BulletinBoardType.SunHaven);
                    GenerateDailyTasks(BulletinBoardType.Nelvari);
                    GenerateDailyTasks(BulletinBoardType.Withergate);
                };
            }
        }

        /// <summary>
        /// Picks two merchant numbers from 1 to 3 (the int overload of Range excludes 4) and stores
        /// them as travelingmerchant0 and travelingmerchant1. Because last is set only after the
        /// first pick, the second rerolls until it differs: a first pick of 2 leaves 1 or 3 for the
        /// second.
        /// </summary>
        public void GenerateTravelingMerchants()
        {
            var last = -1;
            for (int i = 0; i < 2; i++)
            {
                var merchant = UnityEngine.Random.Range(1, 4);
                while (merchant == last)
                {
                    merchant = UnityEngine.Random.Range(1, 4);
                }

                if (i == 0)
                {
                    last = merchant;
                }
                GameSave.Instance.SetProgressIntWorld("travelingmerchant" + i, merchant, true);
            }
        }

        public void GenerateDailyTasks(BulletinBoardType boardType)
        {
            // Regenerating clears both accepted flags, so the new tasks show as available again.
            GameSave.Instance.SetProgressBoolCharacter("Accepted" + boardType + "Task" + 0, false);
            GameSave.Instance.SetProgressBoolCharacter("Accepted" + boardType + "Task" + 1, false);

            // Until BulletinBoardCutscene2 is set, the SunHaven board gets two fixed quests
            // instead of random ones.
            if (!GameSave.Instance.GetProgressBoolCharacter("BulletinBoardCutscene2")&& boardType == BulletinBoardType.SunHaven)
            {
                GameSave.Instance.SetProgressStringCharacter(boardType + "Task0", "FireCrystalDeliveryQuest");
                GameSave.Instance.SetProgressStringCharacter(boardType + "Task1", "PracticeApplesQuest");
            }
            else
            {
                // Each board draws from its own pool.
                var currentQuests = boardType switch
                {
                    BulletinBoardType.Withergate => withergateBulletinBoardQuests,
                    BulletinBoardType.Nelvari => nelvariBulletinBoardQuests,
                    _ => sunHavenBulletinBoardQuests
                };
                // A new list on each call tracks this board's picks so that task 2 cannot repeat
                // task 1. Board types not named in the switch above, such as Barracks, use the
                // SunHaven pool.
                var currentQuestTasks = currentTasks[boardType] = new();

                QuestAsset task1 = GenerateViableTask(ref currentQuests, ref currentQuestTasks);
                currentQuestTasks.Add(task1);
                GameSave.Instance.SetProgressStringCharacter(boardType + "Task0", task1.name);
                QuestAsset task2 = GenerateViableTask(ref currentQuests, ref currentQuestTasks);
                currentQuestTasks.Add(task2);
                GameSave.Instance.SetProgressStringCharacter(boardType + "Task1", task2.name);
            }
        }

        /// <summary>
        /// Scans the pool in random order and stops at the first quest that passes every check. If
        /// none passes, the quest at the last index tried is returned, and an empty pool gives
        /// null. Both ref parameters are only read, and the pool is copied before indexing.
        /// </summary>
        private QuestAsset GenerateViableTask(ref List<QuestAsset> possibleQuestList, ref List<QuestAsset> currentQuests)
        {
            var questList = possibleQuestList.ToList();
            var shuffledIndices = Enumerable.Range(0, questList.Count).ToList();
            Utilities.Shuffle(shuffledIndices);

            QuestAsset candidate = null;
            foreach (var questIndex in shuffledIndices)
            {
                candidate = questList[questIndex];
                if (currentQuests.Contains(candidate) || Player.Instance.QuestList.HasQuest(candidate.name))
                {
                    continue;
                }

                var breakout = false;
                // Every character-side requirement must be true; a single false flag skips the
                // candidate.
                foreach (var progress in candidate.characterProgressRequirements)
                {
                    if (!GameSave.Instance.GetProgressBoolCharacter(progress.progressID))
                    {
                        breakout = true;
                        break;
                    }
                }

                if (breakout)
                {
                    continue;
                }

                // The same rule applies to world progress flags.
                foreach (var progress in candidate.worldProgressRequirements)
                {
                    if (!GameSave.Instance.GetProgressBoolWorld(progress.progressID))
                    {
                        breakout = true;
                        break;
                    }
                }

                if (breakout)
                {
                    continue;
                }

                break;
            }

            return candidate;
        }

        public void GenerateWeeklyBarracksTasks()
        {
            GameSave.Instance.SetProgressBoolCharacter("barrackstask", false);
            
            // A fresh list here means earlier commissions are excluded only through the check
            // against the player's quest list.
            currentBarracksTasks = new();
            
            QuestAsset task1 = GenerateViableTask(ref barracksCommissionQuests, ref currentBarracksTasks);
            currentBarracksTasks.Add(task1);
            GameSave.Instance.SetProgressStringCharacter("barrackstask", task1.name);
        }

        /// <summary>
        /// Returns the quest for slot taskNum (0 or 1) of the board. A blank saved name regenerates
        /// both slots for that board, which also clears their accepted flags, before the name is
        /// read again.
        /// </summary>
        public QuestAsset GetTask(int taskNum, BulletinBoardType boardType)
        {
            string questID = GameSave.Instance.GetProgressStringCharacter(boardType + "Task" + taskNum);

            if (questID.IsNullOrWhitespace())
            {
                GenerateDailyTasks(boardType);
                questID = GameSave.Instance.GetProgressStringCharacter(boardType + "Task" + taskNum);
            }
            
            return QuestManager.Instance.GetQuest(questID);
        }
        
        /// <summary>
        /// The barracks commission follows the same lazy pattern under the barrackstask key.
        /// </summary>
        public QuestAsset GetBarracksTask()
        {
            string questID = GameSave.Instance.GetProgressStringCharacter("barrackstask");

            if (questID.IsNullOrWhitespace())
            {
                GenerateWeeklyBarracksTasks();
                questID = GameSave.Instance.GetProgressStringCharacter("barrackstask");
            }
            
            return QuestManager.Instance.GetQuest(questID);
        }
    }
}
