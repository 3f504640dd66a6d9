/*
 * A hover dropdown for assigning a spell to one spell slot. Hovering the spell image or the
 * dropdown rebuilds a list of six spells. Each spell is enabled when its profession node is
 * unlocked, or when the unlockAllSpells play setting is on. Leaving schedules a hide after half a
 * second, which re-entering cancels, and clicking an enabled listing sets that spell on spellSlot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace Wish
{
    public class SpellSelection : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
        [SerializeField]
        private ItemImage spellImage;
        [SerializeField]
        private ItemImage spellSelectionPrefab;
        [SerializeField]
        private int spellSlot = 1;

        private Tween hideTween;
        private int spellsLearned = 0;

        void Start()
        {
            // Start wires the image's hover callbacks and then hides the dropdown, so it appears
            // only when hovered.
            spellImage.onHover = ShowSpellSelection;
            spellImage.onEndHover = HideSpellSelection;
            gameObject.SetActive(false);
        }

        void GetSpellSelectionDropDown()
        {
            // Existing listings are destroyed first, so each show builds a fresh list that
            // reflects the current unlocks.
            foreach(Transform spellSelection in transform)
            {
                Destroy(spellSelection.gameObject);
            }
            spellsLearned = 0;
            // The unlock-all branch lists the same spells in the same order as the checked branch
            // below, so the layout matches.
            if (global::Wish.PlaySettingsManager.PlaySettings.unlockAllSpells)
            {
                SetupSpellSelection(305, true);
                SetupSpellSelection(304, true);
                SetupSpellSelection(301, true);
                SetupSpellSelection(303, true);
                SetupSpellSelection(306, true);
                SetupSpellSelection(302, true);
                return;
            }
            SetupSpellSelection(305, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat1a", true));
            SetupSpellSelection(304, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat3a", true));
            SetupSpellSelection(301, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat5a", true));

            SetupSpellSelection(303, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming8a", true));
            SetupSpellSelection(306, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming6a", true));

            SetupSpellSelection(302, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining6a", true));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideSpellSelection();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowSpellSelection();
        }

        public void ShowSpellSelection()
        {
            GetSpellSelectionDropDown();
            // Killing the pending hide lets the pointer move from the spell image onto the
            // dropdown without it closing, since the hide waits 0.5 s.
            hideTween?.Kill();
            gameObject.SetActive(true);
        }

        public void HideSpellSelection()
        {
            hideTween?.Kill();
            hideTween = DOVirtual.DelayedCall(0.5f, () => gameObject.SetActive(false));
        }


        void SetupSpellSelection(int item, bool active = true)
        {
            var spellSelectListing = Instantiate(spellSelectionPrefab, transform);
            spellSelectListing.Initialize(ItemDatabase.GetItemData(item).GetItem());
            if(active)
            {
                // The handler captures item, so each listing sets its own spell id. Locked
                // listings get no handler and are shown at 40% opacity.
                spellSelectListing.onPointerDown += () =>
                {
                    Player.Instance.SetSpell((ushort)item, spellSlot);
                };
                spellSelectListing.GetComponent<CanvasGroup>().alpha = 1;
            }
            else
            {
                spellSelectListing.GetComponent<CanvasGroup>().alpha = 0.4f;
            }
            spellsLearned++;
        }
    }
}
