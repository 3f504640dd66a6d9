/*
 * A fountain that grants a one-time Mana stat bonus to each character who touches it. A character
 * progress flag records that the bonus has been given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class EliosFountain : Entity, IInteractable
    {
        public string interactionText = "Touch the water";
        public Progress progress;

        public int manaGain = 5;

        public void Interact(int interactType)
        {
            // The bonus of manaGain (5 by default) is added only while the flag is unset. The flag
            // is then set on every interaction.
            if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(progress.progressID)) 
            {
                SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.AddStatBonus(StatType.Mana, manaGain);
            }
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(progress.progressID, true);
        }

        public void EndInteract(int interactType)
        {

        }

        public void Target()
        {

        }

        public void UnTarget()
        {

        }

        /// <summary>
        /// The prompt sits 3.5 units right of graphics and is shifted by (0, 0.707, -0.707). It
        /// stops allowing interaction once the flag is set.
        /// </summary>
        public InteractionInfo InteractionPoint =>
            new InteractionInfo
            {
                transform = transform,
                interactionPoint = graphics.position + new Vector3(3.5f, 0 - 0.005f, 0 - 0.005f) + new Vector3(0, 1 / Mathf.Sqrt(2), -1 / Mathf.Sqrt(2)),
                interactionText = new List<string>
                {
                    interactionText
                },
                canInteract = !SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(progress.progressID)
            };
    }
}
