/*
 * Drives story beats from game events: a level-up can start the part 2 cutscene, and finishing
 * sleep can start the time-of-need cutscene. Watering or planting crop 12000 advances the "water"
 * and "plant" counters of Intro1Quest. The level-up and sleep handlers are bound for the object's
 * whole lifetime, while the watering and planting handlers are bound only while it is enabled.
 * PlayCredits is exposed as an Inspector button.
 */
using DG.Tweening;
using QFSW.QC.Actions;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace Wish {
    public class MainQuestLineManager : SingletonBehaviour<MainQuestLineManager> {
        [SerializeField]
        private Cutscene part2Cutscene;
        [SerializeField]
        private Cutscene timeOfNeedCutscene;
        [SerializeField]
        private Cutscene creditsCutscene;

        private void Awake() {
            // These handlers stay on the static events until this object is destroyed.
            CharacterData.onLevelUp += OnLevelUp;
            Player.onCompleteSleep += OnCompleteSleep;
        }

        private void OnDestroy() {
            CharacterData.onLevelUp -= OnLevelUp;
            Player.onCompleteSleep -= OnCompleteSleep;
        }

        private void OnLevelUp(ProfessionType profession, int level) {
            CheckToStartPart2(level);
        }

        private void OnEnable() {
            WateringCan.onWater += OnWater;
            // Both the can and the crop report watering through the same handler, so both feed the
            // one "water" counter.
            Crop.onCropWatered += OnWater;
            Seeds.onPlant += OnPlantSeeds;
        }
        private void OnDisable() {
            WateringCan.onWater -= OnWater;
            Crop.onCropWatered -= OnWater;
            Seeds.onPlant -= OnPlantSeeds;
        }
        
        private void OnWater(int cropID) {
            // Each qualifying event adds one to the stored count; events for other crops, or while
            // the player lacks the quest, are ignored.
            if (cropID == 12000 && Player.Instance.QuestList.HasQuest("Intro1Quest")) {
                Quest quest = Player.Instance.QuestList.GetQuest("Intro1Quest");
                quest.SetProgress("water", quest.GetProgress("water") + 1);
            }
        }
        
        private void OnPlantSeeds(int cropID) {
            if (cropID == 12000 && Player.Instance.QuestList.HasQuest("Intro1Quest")) {
                Quest quest = Player.Instance.QuestList.GetQuest("Intro1Quest");
                quest.SetProgress("plant", quest.GetProgress("plant") + 1);
            }
        }

        private void OnCompleteSleep() {
            // Plays only while the character's saved flag TimeOfNeedCutscene1 is unset and
            // TheSunDragonsProtection8Quest is both held and completed; this method does not set
            // the flag itself.
            if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("TimeOfNeedCutscene1") 
            && Player.Instance.QuestList.HasQuestAndCompletedQuest("TheSunDragonsProtection8Quest")) {
                timeOfNeedCutscene.Begin();
            }
        }

        private void CheckToStartPart2(int level) {
            // Checks the player's MaxLevel, so a level-up in any profession triggers part 2 once
            // some profession has reached 5 and the player holds TheSunDragonsProtection3Quest.
            if (Player.Instance.MaxLevel() >= 5 
                && Player.Instance.QuestList.HasQuest("TheSunDragonsProtection3Quest")) {
                StartPart2();
            }
        }
        
        private void StartPart2() {
            part2Cutscene.Begin();
        }
        
        [Button]
        public void PlayCredits() {
            creditsCutscene.Begin();
        }
    }
}
