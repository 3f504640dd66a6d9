/*
 * Shows the current key bindings for the two spell buttons and runs a one-time help prompt about
 * equipping spells. Setting either spell completes the prompt and stores the LearnedSpell flag.
 * Until that flag is set, Update checks each frame whether a spell is already equipped or any of
 * the six spell-granting profession nodes is unlocked, and if so it either closes the prompt or
 * sends it pointing at both spell slots.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Wish
{
    public class SpellSelectionHandler : MonoBehaviour
    {
        public TextMeshProUGUI spell1TMP;
        public TextMeshProUGUI spell2TMP;

        public Transform spellSlot1;
        public Transform spellSlot2;

        void Start()
        {
            // If the player does not exist yet, subscribing waits for OnPlayerInitializedAsOwner,
            // so the spell-set events are still hooked once the owner player is created.
            if(Player.Instance)
            {
                Player.Instance.onSetSpell1 += (ushort x) => { DisableNotification(); };
                Player.Instance.onSetSpell2 += (ushort x) => { DisableNotification(); };
            }
            else
            {
                Player.OnPlayerInitializedAsOwner += () =>
                {
                    Player.Instance.onSetSpell1 += (ushort x) => { DisableNotification(); };
                    Player.Instance.onSetSpell2 += (ushort x) => { DisableNotification(); };
                };
            }
        }

        /// <summary>
        /// Completing the PutInSpell notification and saving LearnedSpell together stop Update from
        /// sending the prompt again for this character.
        /// </summary>
        void DisableNotification()
        {
            SingletonBehaviour<HelpTooltips>.Instance.CompleteNotification(HelpTooltips.PutInSpell);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("LearnedSpell", true);
        }
        
        // Update is called once per frame
        void Update()
        {
            // Without a player there are no bindings or spells to read, so nothing is updated.
            if (!Player.Instance) return;
            this.spell1TMP.text = Settings.UserSettings.GetKeyBind(Button.Spell1).keyCode.ToString();
            this.spell2TMP.text = Settings.UserSettings.GetKeyBind(Button.Spell2).keyCode.ToString();

            bool learnedSpell = SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("LearnedSpell");
            if(!learnedSpell)
            {
                //is using a spell, no help needed
                if (Player.Instance.Spell1 != null || Player.Instance.Spell2 != null)
                {
                    // An equipped spell means the player already uses spells, so the prompt is
                    // closed and the flag saved without showing it.
                    DisableNotification();
                    return;
                }

                //Have any of the spells?
                bool learnedAnySpells = false;
                // These are the same six nodes that unlock listings in the spell dropdown; the
                // else-if chain stops at the first unlocked one.
                if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat1a", true))
                {
                    learnedAnySpells = true;
                }
                else if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat3a", true))
                {
                    learnedAnySpells = true;
                }
                else if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat5a", true))
                {
                    learnedAnySpells = true;
                }
                else if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming8a", true))
                {
                    learnedAnySpells = true;
                }
                else if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming6a", true))
                {
                    learnedAnySpells = true;
                }
                else if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining6a", true))
                {
                    learnedAnySpells = true;
                }

                if (learnedAnySpells)
                {
                    // The prompt points at both slots with a y offset of 75 and uses the same
                    // PutInSpell id that DisableNotification completes.
                    SingletonBehaviour<HelpTooltips>.Instance.SendNotification("You learned a new spell! Bind it to your toolbar and press Q or R to use it!",
                        new List<(Transform target, Vector3 offset, Direction direction)>
                        {
                            (spellSlot1, new Vector3(0, 75, 0), Direction.South),
                            (spellSlot2, new Vector3(0, 75, 0), Direction.South)
                        }, 
                    HelpTooltips.PutInSpell);
                }
            }
        }
    }
}
