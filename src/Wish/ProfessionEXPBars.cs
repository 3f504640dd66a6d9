using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;

namespace Wish
{
    /// <summary>
    /// Shows a temporary EXP bar per profession whenever experience is added. List position i maps
    /// to ProfessionType i, so the serialized list must follow the enum order. OnEnable subscribes
    /// to CharacterData.onAddEXP and resets every bar to the level-zero percent, hidden, at level
    /// 1. OnAddExp reveals that profession's bar, animates it to the new level percent, updates the
    /// level and EXP text, and schedules it to hide 45 seconds after the last gain.
    /// </summary>
    public class ProfessionEXPBars : MonoBehaviour
    {
        [SerializeField]
        private List<ProfessionBarInfo> professionEXPBars;

        private Dictionary<ProfessionType, ProfessionBarInfo> professionEXPBarDictionary
            = new Dictionary<ProfessionType, ProfessionBarInfo>();

        private void OnEnable()
        {
            CharacterData.onAddEXP += OnAddExp;
            for (int i = 0; i < professionEXPBars.Count; i++)
            {
                ProfessionBarInfo barInfo = professionEXPBars[i];
                professionEXPBarDictionary[(ProfessionType) i] = barInfo;

                string _;
                professionEXPBarDictionary[(ProfessionType) i].slider.value = Profession.GetLevelPercentFromExp(0, out _);
                professionEXPBarDictionary[(ProfessionType) i].slider.gameObject.SetActive(false);
                professionEXPBarDictionary[(ProfessionType) i].levelTMP.text = (1).ToString();
            }
        }

        private void OnDisable()
        {
            CharacterData.onAddEXP -= OnAddExp;
        }

        private void OnAddExp(ProfessionType profession, float exp)
        {
            // The dictionary indexer throws for a profession with no bar in the list.
            ProfessionBarInfo bar = professionEXPBarDictionary[profession];
            bar.slider.gameObject.SetActive(true);

            float percent = Profession.GetLevelPercentFromExp(GameSave.Instance.CurrentSave.characterData.Professions[profession].experience, out string experienceAmount);
            // A lower percent means a level was gained: from 0.8 to 0.1 the bar fills to 1 in 0.5
            // s, resets to 0, then rises to 0.1 in 0.5 s.
            if (percent < bar.slider.value) //back to zero then up
            {
                bar.slider.DOValue(1, .5f).OnComplete(() => {
                    bar.slider.value = 0;
                    bar.slider.DOValue(percent, .5f);
                });
            }
            else
            {
                bar.slider.DOValue(percent, 1);
            }

            // Killing the previous timer means only the latest gain starts the 45-second countdown
            // to hide the bar.
            bar.fadeTween?.Kill();
            bar.fadeTween = DOVirtual.DelayedCall(45, () =>
            {
                bar.slider.gameObject.SetActive(false);
            });

            bar.levelTMP.text = GameSave.Instance.CurrentSave.characterData.Professions[profession].level.ToString();
            bar.currentEXPTMP.text = experienceAmount;
            bar.AddEXP(exp);
        }
    }
}
