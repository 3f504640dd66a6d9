/*
 * Sells the unlock of a named pet for coins through a yes/no dialogue. If the pet is already
 * unlocked, a notice is shown and the interaction ends when that dialogue finishes. A purchase
 * sets the character progress flag "petunlock" + name, which is the same key the pet icons read to
 * decide whether a pet is selectable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class PetStand : Entity, IInteractable
    {
        [SerializeField] private string petToBuy;
        [SerializeField] private int price;
        private bool interacting;

        public void Interact(int interactType)
        {
            // Blocks re-entry until EndInteract clears the flag.
            if (interacting)
            {
                return;
            }
            interacting = true;

            DialogueController.Instance.CancelDialogue(false, null, true);
            DialogueController.Instance.SetDefaultBox("");

            // For example, petToBuy "Cat" checks the key "petunlockCat".
            if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("petunlock" + petToBuy))
            {
                DialogueController.Instance.PushDialogue(new DialogueNode()
                {
                    dialogueText = new List<string>()
                    {
                        "You've already unlocked the " + petToBuy + "!"
                    }
                }, () => { EndInteract(0); }, true);
                return;
            }

            // Confirm the purchase
            DialogueController.Instance.PushDialogue(new DialogueNode()
            {
                dialogueText = new List<string>()
                {
                    "Would you like to buy this " + petToBuy + " for " + price + " coins?"
                },
                responses = new Dictionary<int, Response>()
                {
                    {1, new Response()
                    {
                        responseText = () => "Yes.",
                        action = () => BuyPet()
                    }},

                    {2, new Response()
                    {
                        responseText = () => "No.",
                        action = () => EndInteract(0)
                    }}
                }
            }, null, true);
        }

        public void EndInteract(int interactType)
        {
            DialogueController.Instance.CancelDialogue(true, null, true);
            interacting = false;
        }

        public void Target()
        {
            
        }

        public void UnTarget()
        {
            
        }



        public Transform Transform => transform;
        public InteractionInfo InteractionPoint
        {
            get
            {
                return new InteractionInfo()
                {
                    transform = transform,
                    interactionText = new List<string>
                    {
                        "Talk"
                    },

                    interactionPoint = transform.position + new Vector3(1, -0.005f, -0.005f) + new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO)
                };
            }
        }


        /// <summary>
        /// A shortfall ends the interaction without a purchase. Otherwise the pet is unlocked
        /// before the gold is taken, and the dialogue closes.
        /// </summary>
        private void BuyPet()
        {
            if (SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins < price)
            {
                EndInteract(0);
                return;
            }

            // Only coins are checked and deducted, and the flag is set even though the stall could
            // be visited again later.
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("petunlock" + petToBuy, true);
            Player.Instance.AddMoney(-price);
            EndInteract(0);
        }
    }
}
