/*
 * Shows one profession's skill-tree panel: level text, skill-point text, and a backdrop and lock
 * object for each tier, toggled from saved character progress. The Skills component calls these
 * methods with the values.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Wish
{
    public class SkillTree : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _levelTMP;
        [SerializeField] private TextMeshProUGUI _skillPointsTMP;
        [SerializeField] private List<GameObject> _backdrops;
        [SerializeField] private List<GameObject> _locks;

        public void UpdateLevelText(int level)
        {
            _levelTMP.text = "Level: " + level;
        }

        public void UpdateSkillPointText(int skillPoints)
        {
            // Negative point counts display as 0.
            _skillPointsTMP.text = "Skill Points: " + Mathf.Max(0, skillPoints);
        }

        public void SetTier(ProfessionType profession)
        {
            for (int i = 0; i < _backdrops.Count; i++)
            {
                // Tier 0 is never covered. Tier i from 1 up is covered while its progress int,
                // keyed like Farmingtier1, is zero or less.
                var tierUnlocked = i != 0 && GameSave.Instance.GetProgressIntCharacter(profession + "tier" + i) <= 0;
                _backdrops[i].SetActive(tierUnlocked);
                // _locks needs at least as many entries as _backdrops, since the loop indexes both
                // by i.
                _locks[i].SetActive(tierUnlocked);
            }
        }
    }
}
