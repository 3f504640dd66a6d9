/*
 * A sign that offers to repair a building for coins and items. Interact opens a dialogue with a
 * Repair reply, enabled only when CanRepair passes, and a reply that declines. Choosing Repair
 * calls UnlockBuilding, which checks again, unlocks the linked RepairableBuilding, takes the price
 * and items, and ends the interaction. The interacting flag blocks a second Interact until
 * EndInteract clears it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class RepairSign : Entity, IInteractable
    {
        [SerializeField] private RepairableBuilding repairableBuilding;
        [SerializeField] private int price = 8000;
        [SerializeField] private bool canUse = true;
        [SerializeField] private List<ItemInfo> requiredItems;
        [SerializeField] private string text;

        private bool interacting;
        
        /// <summary>
        /// Ignores calls while a dialogue from this sign is open; only EndInteract resets the flag,
        /// and every reply path reaches it.
        /// </summary>
        public void Interact(int interactType)
        {
            if (interacting)
                return;
            
            interacting = true;
            DialogueController.Instance.CancelDialogue(false, null, true);
            DialogueController.Instance.SetDefaultBox("");
            if (canUse)
            {
                // Computed once when the dialogue opens; both the reply's red text and its enabled
                // state come from this value.
                bool canRepair = CanRepair();
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string> { text },
                    responses = new Dictionary<int, Response>
                    {
                        { 1, new Response { responseText = () => canRepair ? "Repair" : "<color=\"red\">Repair</color>", action = UnlockBuilding, enabled = canRepair } },
                        { 2, new Response { responseText = () => "Not right now", action = () => { EndInteract(0); } } }
                    }
                }, null, true, false);
            }
            else
            {
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string> { "Coming Soon" }
                }, () => { EndInteract(0); }, true, false);
            }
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
        /// <summary>
        /// Built anew on each access from the current position: one unit right, moved by -0.005 in
        /// y and z, plus Constants.ONE_OVER_SQRT_TWO up in y and the same amount back in z.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo
        {
            transform = transform,
            interactionPoint = transform.position + new Vector3(1f, -0.005f, -0.005f) + new Vector3(0f, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
            interactionText = new List<string> { "Read" }
        };

        private void UnlockBuilding()
        {
            // Coins or items may have changed since the dialogue opened, so the check runs again
            // before anything is taken.
            if (!CanRepair())
            {
                EndInteract(0);
                return;
            }
            repairableBuilding.Unlock();
            Player.Instance.AddMoney(-price);
            // Each required item is removed in its stated amount; an empty list removes nothing.
            foreach (ItemInfo itemInfo in requiredItems)
            {
                Player.Instance.Inventory.RemoveItem(itemInfo.item.id, itemInfo.amount);
            }
            EndInteract(0);
        }

        private bool CanRepair()
        {
            // With price 8000, a total of 7999 coins fails; exactly 8000 passes on to the item
            // checks.
            if (GameSave.Instance.CurrentWorld.coins < price)
                return false;
            foreach (var itemInfo in requiredItems)
            {
                if (Player.Instance.Inventory.GetAmount(itemInfo.item.id) < itemInfo.amount)
                    return false;
            }
            return true;
        }
    }
}
