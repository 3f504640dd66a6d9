/*
 * Runs a stall that sells one configured item for a fixed price in gold, tickets or orbs, all
 * through the dialogue system. Interact opens a prompt with two responses: buy one, or leave.
 * Buying checks the balance for the chosen currency, adds the item, deducts the price and redraws
 * the same prompt so repeated purchases are possible. The interacting flag blocks re-entry until
 * EndInteract clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class AnimalStand : Entity, IInteractable
    {
        [SerializeField] private ItemData animalToBuy;
        [SerializeField] private int price;
        /// <summary>
        /// Set by Interact and cleared only by EndInteract.
        /// </summary>
        private bool interacting;

        public GoldType goldType;

        public void Interact(int interactType)
        {
            // Ignored while this stall is already open or any other dialogue is running.
            if (interacting || DialogueController.Instance.DialogueOnGoing)
            {
                return;
            }
            interacting = true;

            // Any current dialogue is cancelled first, so the new prompt replaces it instead of
            // queueing behind it.
            DialogueController.Instance.CancelDialogue(false, null, true);
            DialogueController.Instance.SetDefaultBox("");

            // Response keys are 1 (buy) and 4 (leave).
            Dictionary<int, Response> responses = GetResponses();
            DialogueController.Instance.PushDialogue(new DialogueNode()
            {
                dialogueText = new List<string>()
                {
                    "Should I buy " + animalToBuy.FormattedName + " for " + price + GetGoldText() +  "?"
                },
                responses = responses
            }, null, true);
        }

        private Dictionary<int, Response> GetResponses()
        {
            Dictionary<int, Response> responses = new Dictionary<int, Response>();

            responses.Add(1, new Response()
            {
                responseText = () => GetCurrentCoins() >= price ? "Buy 1 (" + price + GetGoldText() + ")" : "<color=\"red\">Buy 1 (" + price + GetGoldText() + ")</color>",
                action = () => BuyItem()
            });

            responses.Add(4, new Response()
            {
                responseText = () => "See ya!",
                action = () => EndInteract(0)
            });

            return responses;
        }

        /// <summary>
        /// Rebuilds the node with fresh responses so the affordability colour matches the new
        /// balance.
        /// </summary>
        private void RefreshDialogue()
        {
            Dictionary<int, Response> responses = GetResponses();
            DialogueController.Instance.RefreshDialogue(new DialogueNode()
            {
                dialogueText = new List<string>()
                {
                    "Should I buy " + animalToBuy.FormattedName + " for " + price + GetGoldText() +  "?"
                },
                responses = responses
            });
        }

        private void BuyItem()
        {
            // A shortfall redraws the prompt and keeps the dialogue open without buying.
            switch (goldType)
            {
                case GoldType.Gold:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins < price)
                    {
                        RefreshDialogue();
                        return;
                    }
                    break;
                case GoldType.Tickets:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets < price)
                    {
                        RefreshDialogue();
                        return;
                    }
                    break;
                case GoldType.Orbs:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs < price)
                    {
                        RefreshDialogue();
                        return;
                    }
                    break;
            }

            // One unit is added, then the price is deducted in the same currency; for example,
            // price 50 from 120 coins leaves 70.
            Player.Instance.Inventory.AddItem(animalToBuy.GenerateItem(), 1);
            switch (goldType)
            {
                case GoldType.Gold:
                    Player.Instance.AddMoney(-price);
                    break;
                case GoldType.Tickets:
                    Player.Instance.AddTickets(-price);
                    break;
                case GoldType.Orbs:
                    Player.Instance.AddOrbs(-price);
                    break;
            }
            // The prompt is redrawn rather than closed, so the player can buy again or leave.
            RefreshDialogue();
        }

        private string GetGoldText()
        {
            // Any value other than tickets or orbs falls through to the gold icon.
            switch (goldType)
            {
                case GoldType.Gold:
                default:
                    return " <sprite=\"gold_icon\" index=0>";
                case GoldType.Tickets:
                    return " <sprite=\"ticket_icon\" index=0>";
                case GoldType.Orbs:
                    return " <sprite=\"orb_icon\" index=0>";
            }
        }

        private int GetPrice(ShopLoot shopLoot)
        {
            // Maps a ShopLoot entry to its price in this stall's currency, defaulting to the gold
            // price.
            switch (goldType)
            {
                case GoldType.Gold:
                default:
                    return shopLoot.price;
                case GoldType.Tickets:
                    return shopLoot.tickets;
                case GoldType.Orbs:
                    return shopLoot.orbs;
            }
        }

        private int GetCurrentCoins()
        {
            // Reads the current world's balance for the stall's currency; it is used by the buy
            // label.
            switch (goldType)
            {
                case GoldType.Gold:
                default:
                    return SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins;
                case GoldType.Tickets:
                    return SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets;
                case GoldType.Orbs:
                    return SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs;
            }
        }

        public void EndInteract(int interactType)
        {
            // Closes the dialogue and clears the flag so Interact works again.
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
        /// <summary>
        /// The point is one unit to the right plus one unit along the unit diagonal (0, 1/√2,
        /// −1/√2), with a small offset on y and z.
        /// </summary>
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
        /// Checks coins only, whatever goldType is set to, and closes the interaction after a
        /// successful buy.
        /// </summary>
        private void BuyPet()
        {
            if (SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins < price)
                return;

            Player.Instance.Inventory.AddItem(animalToBuy.GenerateItem(), 1);
            Player.Instance.AddMoney(-price);
            EndInteract(0);
        }
    }
}
