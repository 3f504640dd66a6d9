/*
 * Runs a world stand that sells one shop item for gold, tickets or orbs through the dialogue
 * system. Initialize fetches the item for the serialized sale type and index from SaleManager,
 * caches its price in the chosen currency and builds the stand's visual. Interact opens a purchase
 * prompt whose responses call BuyItem. BuyItem checks funds and stock, adds the item to the
 * inventory, deducts the currency, lowers the stock and refreshes both the prompt and the visual.
 * The interacting flag links Interact to EndInteract, so the stand cancels dialogue only after it
 * has opened one.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

namespace Wish
{
    public class SaleStand : Entity, IInteractable, IInitializeOnSceneLoad
{
        [SerializeField]
        private SaleType saleType;
        [SerializeField] 
        private int saleIndex;
        [SerializeField] 
        private bool useIcon = true;
        /// <summary>
        /// Stays null until Initialize finds an item. Its amount is the remaining stock, which
        /// BuyItem lowers in place.
        /// </summary>
        [SerializeField] 
        private ShopLootAmount shopItem;
        public GoldType goldType;
        /// <summary>
        /// Cached once by Initialize from the ShopLoot field that matches goldType and used for
        /// labels and affordability checks. BuyItem recomputes its costs from the ShopLoot fields
        /// directly.
        /// </summary>
        private int price;
        [SerializeField]
        private Transform itemHolderParent;
        [SerializeField]
        private GameObject canvas;
        [SerializeField]
        private MeshGenerator meshGenerator;
        [SerializeField] 
        private TextMeshProUGUI saleTMP;

        public void Interact (int interactType)
        {
            // Returns while another dialogue is running, so a purchase prompt never replaces it, and
            // at an empty stand.
            if (shopItem == null || DialogueController.Instance.DialogueOnGoing)
                return;

            interacting = true;
            // Clears any leftover dialogue and sets the default box text to empty before the new
            // prompt is pushed.
            DialogueController.Instance.CancelDialogue();
            DialogueController.Instance.SetDefaultBox("");

            var responses = GetResponses();
            if (shopItem.amount > 0)
            {
                DialogueController.Instance.PushDialogue(new DialogueNode()
                {
                    dialogueText = new List<string>() { ("Should I buy " + shopItem.shopLoot.item.FormattedName + " for " + price + GetGoldText() + "? " + shopItem.amount + " left.") },
                    responses = responses
                });
            }
            else
            {
                DialogueController.Instance.PushDialogue(new DialogueNode()
                {
                    dialogueText = new List<string>() { "We're all out of that right now." }
                });
            }
        }

        /// <summary>
        /// Builds choices keyed 1 to 4. Buy 1 and "See ya!" always exist, Buy 5 only with at least
        /// 5 in stock, and Buy All only with more than one. With stock 3, for example, only keys 1,
        /// 3 and 4 exist. Each label is a lambda, so funds and stock are read again whenever the
        /// dialogue draws it. An unaffordable option is wrapped in red color tags but can still be
        /// picked, and BuyItem then rejects it.
        /// </summary>
        private Dictionary<int, Response> GetResponses()
        {
            var responses = new Dictionary<int, Response>();
            responses.Add(1, new Response()
            {
                responseText = () => (
                    ((GetCurrentCoins() >= price && shopItem.amount >= 1) ? "Buy 1 (" : "<color=\"red\">Buy 1 (") + price + GetGoldText() + ")" + ((GetCurrentCoins() >= price && shopItem.amount >= 1) ? "" : "</color>")),
                action = () =>
                {
                    BuyItem();
                }
            });
            responses.Add(4, new Response()
            {
                responseText = () => ("See ya!"),
                action = () =>
                {
                    EndInteract(0);
                }
            });

            // Example: at price 20 with 90 coins, "Buy 5 (100…)" is red while "Buy 1 (20…)" stays
            // plain.
            if (shopItem.amount >= 5)
                responses[2] = new Response()
                {
                    responseText = () => (
                        ((GetCurrentCoins() >= price * 5 && shopItem.amount >= 5) ? "Buy 5 (" : "<color=\"red\">Buy 5 (") + (price * 5) + GetGoldText() + ")" + ((GetCurrentCoins() >= price * 5 && shopItem.amount >= 5) ? "" : "</color>")),
                    action = () =>
                    {
                        BuyItem(5);
                    }
                };

            if (shopItem.amount > 1)
            {
                // The lambdas capture shopItem itself, so Buy All uses the stock present when it
                // is drawn or clicked, not the stock when it was created.
                responses[3] = new Response()
                {
                    responseText = () => (
                        ((GetCurrentCoins() >= (price * shopItem.amount)) ? "Buy All (" : "<color=\"red\">Buy All (") + (price * shopItem.amount) + GetGoldText() + ")" + ((GetCurrentCoins() >= (price * shopItem.amount)) ? "" : "</color>")),
                    action = () =>
                    {
                        BuyItem(shopItem.amount);
                    }
                };
            }
            return responses;
        }

        /// <summary>
        /// While stock remains, it rebuilds the responses and replaces the current node, so labels
        /// reflect the new funds and stock. This also runs after a rejected purchase. When stock
        /// reaches zero it pushes a closing line instead.
        /// </summary>
        void RefreshDialogue()
        {
            if (shopItem.amount > 0)
            {
                var responses = GetResponses();
                DialogueController.Instance.RefreshDialogue(new DialogueNode()
                {
                    dialogueText = new List<string>() { ("Should I buy " + shopItem.shopLoot.item.FormattedName + " for " + price + GetGoldText() + "? " + shopItem.amount + " left.") },
                    responses = responses
                });
            }
            else
            {
                DialogueController.Instance.PushDialogue(new DialogueNode()
                {
                    dialogueText = new List<string>() { "It looks like you got the last one!" }
                }, null, true, true);
            }
        }

        /// <summary>
        /// Set by Interact and cleared by EndInteract; the "See ya!" response ends the interaction
        /// through EndInteract(0).
        /// </summary>
        bool interacting;
        public void EndInteract(int interactType)
        {
            if (interacting)
            {
                DialogueController.Instance.CancelDialogue(true);
            }
            interacting = false;
        }
        public void Target ()
        {
        }

        public void UnTarget ()
        {
        }

        public Transform Transform => transform;
        /// <summary>
        /// The point lies 1.25 units right of the stand plus one unit along (0, 1/√2, −1/√2). The
        /// prompt shows the item's asset name, or "Buy" before an item is loaded.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo()
        {
            transform = transform,
            interactionPoint = this.transform.position + new Vector3(1.25f, -0.005f, -0.005f) + new Vector3(0f, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
            interactionText = new List<string>() { (shopItem != null ? shopItem.shopLoot.item.name : "Buy") }
        };

        /// <summary>
        /// The currency check runs before anything changes. If the balance is below unit cost ×
        /// amountToBuy, or stock is below amountToBuy, it only refreshes the dialogue and returns.
        /// For example, buying 5 at 10 tickets each with 45 tickets fails because 45 &lt; 50.
        /// </summary>
        private void BuyItem(int amountToBuy = 1)
        {
            switch (goldType)
            {
                case GoldType.Gold:
                    if (GameSave.Instance.CurrentWorld.coins < shopItem.shopLoot.price * amountToBuy || shopItem.amount < amountToBuy)
                    {
                        RefreshDialogue();
                        return;
                    }
                    break;
                case GoldType.Tickets:
                    if (GameSave.Instance.CurrentWorld.tickets < shopItem.shopLoot.tickets * amountToBuy || shopItem.amount < amountToBuy)
                    {
                        RefreshDialogue();
                        return;
                    }
                    break;
                case GoldType.Orbs:
                    if (GameSave.Instance.CurrentWorld.orbs < shopItem.shopLoot.orbs * amountToBuy || shopItem.amount < amountToBuy)
                    {
                        RefreshDialogue();
                        return;
                    }
                    break;
            }
            // The inventory gets a freshly generated item instance, and the currency is then
            // removed by passing a negative amount to the matching Player method.
            Player.Instance.Inventory.AddItem(shopItem.shopLoot.item.GenerateItem(), amountToBuy, 0, true);
            switch (goldType)
            {
                case GoldType.Gold:
                    Player.Instance.AddMoney(-(shopItem.shopLoot.price * amountToBuy));
                    break;
                case GoldType.Tickets:
                    Player.Instance.AddTickets(-(shopItem.shopLoot.tickets * amountToBuy));
                    break;
                case GoldType.Orbs:
                    Player.Instance.AddOrbs(-(shopItem.shopLoot.orbs * amountToBuy));
                    break;
            }
            // Stock is lowered before the refreshes, so at zero the dialogue shows the sold-out
            // line and the visual hides the stand.
            shopItem.amount -= amountToBuy;
            RefreshDialogue();
            SetVisualFromItem(shopItem.shopLoot.item, useIcon, price);
        }

        /// <summary>
        /// Until this runs, shopItem is null, so Interact does nothing and the prompt shows "Buy".
        /// </summary>
        public void Initialize()
        {
            shopItem = SaleManager.Instance.GetShopItem(saleType, saleIndex);
            // A sale type with no usable table leaves the stand empty.
            if (shopItem == null)
            {
                canvas.SetActive(false);
                return;
            }
            price = GetPrice(shopItem.shopLoot);
            SetVisualFromItem(shopItem.shopLoot.item, useIcon, price);
        }

        /// <summary>
        /// With no stock left, it hides the mesh, item holder and canvas and returns. Otherwise it
        /// shows the canvas and then either puts the item's icon on the MeshGenerator or replaces
        /// the holder's children with a preview object. The price argument is shown on the sale
        /// label.
        /// </summary>
        private void SetVisualFromItem(ItemData item, bool useIcon, int price)
        {
            if (shopItem.amount <= 0)
            {
                if (meshGenerator)
                {
                    meshGenerator.sprite = null;
                    meshGenerator.gameObject.SetActive(false);
                }
                if (itemHolderParent)
                {
                    itemHolderParent.gameObject.SetActive(false);
                }
                canvas.SetActive(false);
                return;
            }
            if (itemHolderParent)
            {
                itemHolderParent.gameObject.SetActive(true);
            }

            canvas.SetActive(true);
            if (useIcon)
            {
                if (meshGenerator)
                {
                    meshGenerator.gameObject.SetActive(true);
                    meshGenerator.sprite = item.icon;
                    meshGenerator.SetDefault();
                }
            }
            else
            {
                meshGenerator?.gameObject.SetActive(false);
                // Unity's Destroy takes effect at the end of the frame, so removing children
                // inside this loop does not upset the iteration.
                foreach (Transform t in itemHolderParent)
                {
                    Destroy(t.gameObject);
                }
                UseItem useItem = item.useItem;
                Decoration decoration = null;
                Animal animal = null;
                Pet pet = null;
                // The use-item matches at most one of the three types, so at most one preview is
                // spawned.
                if (useItem != null)
                {
                    if (useItem is Placeable p)
                    {
                        decoration = p.Decoration;
                    }
                    else if (useItem is AnimalSpawnItem a)
                    {
                        animal = a.animalToSpawnAi;
                    }
                    else if (useItem is PetSpawnItem petSpawnItem)
                    {
                        pet = petSpawnItem.petToSpawn;
                    }


                    if (decoration != null)
                    {
                        // Shifts the decoration left by size.x / 12 units; a size of 6 moves it
                        // 0.5 left.
                        Entity entity = Instantiate(decoration, itemHolderParent.transform.position - new Vector3(decoration.size.x / 2f / 6f, 0f), Quaternion.identity, itemHolderParent).GetComponent<Entity>();
                        if (entity)
                        {
                            // A disabled component no longer receives Update and similar Unity
                            // callbacks, so the preview only shows its visuals.
                            entity.enabled = false;
                        }
                    }
                    if (animal != null)
                    {
                        // Animals and pets are placed with a random offset of up to 0.3 units in x
                        // and y.
                        Instantiate(animal, itemHolderParent.transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.3f, 0.3f)), Quaternion.identity, itemHolderParent);
                    }
                    if (pet != null)
                    {
                        Pet createdPet = Instantiate(pet, itemHolderParent.transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.3f, 0.3f)), Quaternion.identity, itemHolderParent);
                        createdPet.followPlayer = false;
                    }
                }
            }
            if (saleTMP)
            {
                saleTMP.text = price + GetGoldText();
            }
        }

        public int Order => 500;

        /// <summary>
        /// Returns a TextMeshPro sprite tag with a leading space. Like GetPrice and
        /// GetCurrentCoins, any goldType other than Tickets or Orbs falls back to gold.
        /// </summary>
        private string GetGoldText()
        {
            switch (goldType)
            {
                case GoldType.Tickets:
                    return " <sprite=\"ticket_icon\" index=0>";
                case GoldType.Orbs:
                    return " <sprite=\"orb_icon\" index=0>";
            }
            return " <sprite=\"gold_icon\" index=0>";
        }
        private int GetPrice(ShopLoot shopLoot)
        {
            switch (goldType)
            {
                case GoldType.Tickets:
                    return shopLoot.tickets;
                case GoldType.Orbs:
                    return shopLoot.orbs;
            }
            return shopLoot.price;
        }

        private int GetCurrentCoins()
        {
            switch (goldType)
            {
                case GoldType.Tickets:
                    return GameSave.Instance.CurrentWorld.tickets;
                case GoldType.Orbs:
                    return GameSave.Instance.CurrentWorld.orbs;
            }
            return GameSave.Instance.CurrentWorld.coins;
        }
    }
}
