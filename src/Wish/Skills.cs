/*
 * Runs the skill screen. For each profession it collects the SkillNode children of that
 * profession's panel and syncs each node's state with the saved data. It then counts unspent
 * points and drives the point indicators and the unspent-points help notification. Professions are
 * rebuilt in Awake, on the first LateUpdate, on every LateUpdate while the skills panel is active,
 * and again after a level-up resets updatedOnce. The static checks read skillPointsUsed, so a
 * profession must have been rebuilt before it is checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish
{
    public class Skills : MonoBehaviour
    {
        [SerializeField] private SkillTree _combatPanel;
        [SerializeField] private SkillTree _farmingPanel;
        [SerializeField] private SkillTree _miningPanel;
        [SerializeField] private SkillTree _artisanryPanel;
        [SerializeField] private Image combatSkillPointAvailable;
        [SerializeField] private Image farmingSkillPointAvailable;
        [SerializeField] private Image explorationSkillPointAvailable;
        [SerializeField] private Image miningSkillPointAvailable;
        [SerializeField] private List<Image> skillButtons;
        [SerializeField] private Sprite activeButton;
        [SerializeField] private Sprite unactiveButton;
        [SerializeField] private GameObject skillsPanel;

        /// <summary>
        /// Filled per profession by UpdateProfession from that panel's SkillNode children.
        /// </summary>
        public Dictionary<ProfessionType, SkillNode[]> _professionNodeDictionary =
            new Dictionary<ProfessionType, SkillNode[]>();

        /// <summary>
        /// Static, so it is shared across instances; it counts active nodes per profession as of
        /// the last rebuild.
        /// </summary>
        public static Dictionary<ProfessionType, int> skillPointsUsed = new Dictionary<ProfessionType, int>();
        /// <summary>
        /// Counts enabled SkillNode components per profession; this count caps the points a level
        /// can grant.
        /// </summary>
        private Dictionary<ProfessionType, int> numActiveNodes = new Dictionary<ProfessionType, int>();

        /// <summary>
        /// While false, the next LateUpdate rebuilds even if the panel is hidden; SetLevelProgress
        /// resets it to false.
        /// </summary>
        private bool updatedOnce = false;

        /// <summary>
        /// Handlers are added here and removed in OnDisable, so they are never subscribed twice.
        /// </summary>
        private void OnEnable()
        {
            CharacterData.onLevelUp += SendSkillPointNotification;
            CharacterData.onLevelUp += SetLevelProgress;
        }

        private void OnDisable()
        {
            CharacterData.onLevelUp -= SendSkillPointNotification;
            CharacterData.onLevelUp -= SetLevelProgress;
        }


        private void Awake()
        {
            UpdateProfessions();
            // The exploration panel is shown first.
            EnablePanel(_artisanryPanel.transform);
        }

        private void LateUpdate()
        {
            if (!updatedOnce || skillsPanel.activeInHierarchy)
            {
                UpdateProfessions();
                updatedOnce = true;
            }
        }

        private void UpdateProfessions()
        {
            UpdateProfession(ProfessionType.Combat, _combatPanel, combatSkillPointAvailable);
            UpdateProfession(ProfessionType.Farming, _farmingPanel, farmingSkillPointAvailable);
            UpdateProfession(ProfessionType.Mining, _miningPanel, miningSkillPointAvailable);
            UpdateProfession(ProfessionType.Exploration, _artisanryPanel, explorationSkillPointAvailable);

            // Stops at the first profession with a spare point, so the notice is disabled only
            // when none has one. The static check indexes the save and skillPointsUsed directly,
            // so every enum value needs entries in both.
            foreach (ProfessionType profession in System.Enum.GetValues(typeof(ProfessionType)))
            {
                // A profession with no counted nodes gets 0: min(0, level) minus used minus 1 is
                // below 1, so it never reports a point.
                if (AvailableSkillPoint(profession, numActiveNodes.TryGetValue(profession, out var x) ? x : 0))
                {
                    HelpNotification.Instance.SendNotification("You have unspent skill points. Press [K] to open the skill tree!", HelpNotification.UnspentSkillpoints);
                    return;
                }
            }

            HelpNotification.Instance.DisableNotification(HelpNotification.UnspentSkillpoints);
        }

        private void UpdateProfession(ProfessionType profession, SkillTree panel, Image availableSkillPointImage)
        {
            // The children are read again on every rebuild; GetComponentsInChildren skips inactive
            // children by default.
            _professionNodeDictionary[profession] = panel.GetComponentsInChildren<SkillNode>();
            // Both counters restart at 0 before this profession's nodes are counted.
            skillPointsUsed[profession] = 0;
            numActiveNodes[profession] = 0;

            foreach (var skillNode in _professionNodeDictionary[profession])
            {
                skillNode.profession = profession;
                // Only enabled components raise numActiveNodes, but every node found gets its
                // saved state and can add to skillPointsUsed.
                if (skillNode.enabled)
                {
                    numActiveNodes[profession]++;
                }

                // A missing profession entry is created in the save so the lookups below succeed.
                if (!GameSave.Instance.CurrentSave.characterData.Professions.ContainsKey(profession))
                {
                    GameSave.Instance.CurrentSave.characterData.Professions[profession] = new Profession();
                }

                // Saved nodes are keyed by the stable hash of nodeName. A node already saved takes
                // its stored state; a new node is added to the save as false.
                if (GameSave.Instance.CurrentSave.characterData.Professions[profession].Nodes
                    .ContainsKey(Utilities.GetStableHashCode(skillNode.nodeName)))
                {
                    skillNode.SetActive(
                        GameSave.Instance.CurrentSave.characterData.Professions[profession].GetNode(skillNode.nodeName, false),
                        false);
                }
                else
                {
                    GameSave.Instance.CurrentSave.characterData.Professions[profession].Nodes
                        .Add(Utilities.GetStableHashCode(skillNode.nodeName), false);
                    skillNode.SetActive(false, false);
                }

                // Counted after SetActive, so the count reflects the saved state.
                if (skillNode.active)
                {
                    skillPointsUsed[profession]++;
                }
            }

            panel.UpdateLevelText(GameSave.Instance.CurrentSave.characterData.Professions[profession].level);
            // Example: 8 enabled nodes, level 5 and 2 active nodes give min(8, 5) - 2 - 1 = 2
            // points. Level 1 with nothing active gives 0.
            var skillPoints = Mathf.Min(numActiveNodes[profession],
                GameSave.Instance.CurrentSave.characterData.Professions[profession].level) - skillPointsUsed[profession] - 1;
            panel.UpdateSkillPointText(skillPoints);
            // The indicator shows only for a positive count.
            availableSkillPointImage.enabled = skillPoints > 0;
            panel.SetTier(profession);
        }

        /// <summary>
        /// Only the panel whose transform matches stays active; a transform that matches none hides
        /// all four.
        /// </summary>
        public void EnablePanel(Transform panel)
        {
            _combatPanel.gameObject.SetActive(_combatPanel.transform == panel);
            _farmingPanel.gameObject.SetActive(_farmingPanel.transform == panel);
            _miningPanel.gameObject.SetActive(_miningPanel.transform == panel);
            _artisanryPanel.gameObject.SetActive(_artisanryPanel.transform == panel);

            // skillButtons is ordered farming, exploration, mining, combat, unlike the panel
            // fields, and needs at least four entries.
            skillButtons[0].sprite = _farmingPanel.transform == panel ? activeButton : unactiveButton;
            skillButtons[1].sprite = _artisanryPanel.transform == panel ? activeButton : unactiveButton;
            skillButtons[2].sprite = _miningPanel.transform == panel ? activeButton : unactiveButton;
            skillButtons[3].sprite = _combatPanel.transform == panel ? activeButton : unactiveButton;
        }

        public void EnablePanelWithAvailableSkillPoint()
        {
            // Opens the first profession, in enum order, that has a spare point; if none has one,
            // the current panel stays.
            foreach (ProfessionType profession in System.Enum.GetValues(typeof(ProfessionType)))
            {
                if (AvailableSkillPoint(profession, numActiveNodes.TryGetValue(profession, out var x) ? x : 0))
                {
                    switch (profession)
                    {
                        case ProfessionType.Combat:
                            EnablePanel(_combatPanel.transform);
                            return;
                        case ProfessionType.Farming:
                            EnablePanel(_farmingPanel.transform);
                            return;
                        case ProfessionType.Mining:
                            EnablePanel(_miningPanel.transform);
                            return;
                        case ProfessionType.Exploration:
                            EnablePanel(_artisanryPanel.transform);
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same formula as UpdateProfession's point count and is true when at least one
        /// point remains.
        /// </summary>
        public static bool AvailableSkillPoint(ProfessionType profession, int numNodes)
        {
            return Mathf.Min(numNodes, GameSave.Instance.CurrentSave.characterData.Professions[profession].level) - skillPointsUsed[profession] -1 >= 1;
        }

        /// <summary>
        /// This overload has no node cap. Example: level 3 with 1 point used gives 3 - 1 - 1 = 1,
        /// so it returns true.
        /// </summary>
        public static bool AvailableSkillPoint(ProfessionType profession)
        {
            return GameSave.Instance.CurrentSave.characterData.Professions[profession].level - skillPointsUsed[profession] -1 >= 1;
        }

        private void SendSkillPointNotification(ProfessionType profession, int level)
        {
            GameSave.Instance.GetProgressBoolCharacter("SpentSkillpoint");
        }

        /// <summary>
        /// Sets level flags 1 through level to true and the rest up to 20 to false, keyed like
        /// FarmingLevel3. It then clears updatedOnce so the next LateUpdate rebuilds. Example:
        /// level 3 sets Level1 to Level3 true and Level4 to Level20 false.
        /// </summary>
        private void SetLevelProgress(ProfessionType profession, int level)
        {
            for (int i = 1; i <= level; i++)
            {
                GameSave.Instance.SetProgressBoolCharacter(profession + "Level" + i, true);
            }
            for (int i = level+1; i <= 20 ; i++)
            {
                GameSave.Instance.SetProgressBoolCharacter(profession + "Level" + i, false);
            }

            updatedOnce = false;
        }
    }
}
