/*
 * Drives a placed farm animal that the player can feed, pet and pick up, and shows its name,
 * hunger and relationship on a child canvas. Interact feeds when the held item and the animal's
 * data allow it and pets otherwise. Both paths change the shared animalItem.animalData and raise
 * the static onAnimalEvent, then Interact turns the animal toward the player and redraws the
 * canvas. SendPetEvent applies the same stat changes without spawning items, granting experience
 * or touching the inventory. A right-click in range picks the animal up, and the mouse handlers
 * block the Use2 button under the key "animal" and restore it half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Text.RegularExpressions;
using DG.Tweening.Core;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

namespace Wish
{
    public class Animal : AI, IInteractable
    {
        [HeaderAttribute("Animal Settings")]
        public string animalName;
        public int animalCapacity = 2;
        public int amountToDrop = 1;
        public AnimalItem animalItem;
        public bool canPickup = true;
        [SerializeField]
        protected ItemData itemToDrop;
        protected AnimalCanvas animalCanvas;
        public static UnityAction<AnimalPositionData, AnimalEventType> onAnimalEvent;

        protected float width;
        protected override void Awake()
        {
            base.Awake();

            // Takes the top-right x of the MeshGenerator's first square and divides it by 24;
            // InteractionPoint uses the result as a horizontal offset.
            width = graphics.GetComponent<MeshGenerator>().Squares[0].TopRight.x / 24;

            if (animalItem != null && animalItem.animalData != null)
            {
                // The lambda reads the animalItem field when each day starts, so it also resets an
                // item assigned later through SetAnimalItem; the subscription is made only when
                // data existed at Awake.
                DayCycle.OnDayStart += () => { animalItem.animalData.droppedItem = false; };
            }

            // May find no canvas; SetupAnimalCanvas checks for that before drawing.
            animalCanvas = GetComponentInChildren<AnimalCanvas>();

            SetupAnimalCanvas();
        }


        // setup each animal's respective instance data
        public void SetupAnimalCanvas()
        {
            if (animalCanvas)
            {
                if (animalItem?.animalData != null)
                {
                    // A blank or whitespace saved name falls back to the inspector's animalName.
                    animalCanvas.name.text = animalItem.animalData.name.IsNullOrWhitespace() ? animalName : animalItem.animalData.name;
                    // Maps hunger 0–5 and relationship 0–10 onto 0–1 sliders, e.g. hunger 3 gives
                    // 0.6 and relationship 2.5 gives 0.25.
                    animalCanvas.hungerSlider.value = animalItem.animalData.hunger / 5f;
                    animalCanvas.relationshipSlider.value = animalItem.animalData.relationship / 10f;
                }
                else
                {
                    // Animals without data show both sliders full.
                    animalCanvas.name.text = animalName;
                    animalCanvas.hungerSlider.value = 1f;
                    animalCanvas.relationshipSlider.value = 1f;
                }
            }
        }

        /// <summary>
        /// Swaps the data source and redraws the canvas at once.
        /// </summary>
        public void SetAnimalItem(AnimalItem animalItem)
        {
            this.animalItem = animalItem;
            SetupAnimalCanvas();
        }

        /// <summary>
        /// Needs animalItem with data; other event types change no stats but still redraw the
        /// canvas, and this method never raises onAnimalEvent itself.
        /// </summary>
        public void SendPetEvent(AnimalEventType eventType)
        {
            switch (eventType)
            {
                case AnimalEventType.Pet:
                    SetAnimationState(2, 2f);
                    Emote(true, 0.33f);

                    // if the animal is hungry or it's already dropped an item that day, it will not drop
                    if (!animalItem.animalData.droppedItem && animalItem.animalData.hunger > 0)
                    {
                        // Same gain and daily flag as PetAnimal, with no items spawned.
                        animalItem.animalData.relationship = Mathf.Clamp(animalItem.animalData.relationship + 1, 0, 10);
                        animalItem.animalData.droppedItem = true;
                    }
                    else // otherwise, a tiny bit of relationship is gained
                    {
                        // Clamped at 10, so 9.95 becomes 10, not 10.05.
                        animalItem.animalData.relationship = Mathf.Clamp(animalItem.animalData.relationship + 0.1f, 0, 10);
                    }
                    break;

                case AnimalEventType.Feed:
                    SetAnimationState(2, 2f);
                    Emote(true, 0.33f);

                    // The clamp keeps the value within 0–5 before the byte cast.
                    animalItem.animalData.hunger = (byte) Mathf.Clamp(animalItem.animalData.hunger + 1, 0, 5);
                    break;
            }

            SetupAnimalCanvas();

        }

        /// <summary>
        /// Any interactType other than 0 does nothing here.
        /// </summary>
        public void Interact(int interactType)
        {
            // interact type 0 = interact, 1 = secondary
            if (interactType == 0)
            {
                // Returns early while animation equals 2, the value that pet and feed pass to
                // SetAnimationState.
                if (animation == 2)
                    return;

                // Feeding takes priority over petting whenever AnimalReadyToFeed allows it.
                if (AnimalReadyToFeed())
                    FeedAnimal();
                else
                    PetAnimal();

                // face direction towards player
                float xOffset = Player.Instance.GraphicsPosition.x - graphics.position.x;
                float yOffset = Player.Instance.GraphicsPosition.y - graphics.position.y;

                // Diagonal animals face along the full offset; the others only flip left or right,
                // and an xOffset of exactly 0 picks Left.
                if (diagonal)
                    UpdateFacingDirection(new Vector2(xOffset, yOffset));
                else
                    FacingDirection = xOffset > 0 ? Direction.Right : Direction.Left;

                SetupAnimalCanvas();
            }
        }

        /// <summary>
        /// True only when the held item's ID is 13201 and hunger is below 5, so at hunger 5 the
        /// same item pets instead of feeding.
        /// </summary>
        private bool AnimalReadyToFeed()
        {
            // With no data this returns false, so the interaction falls through to PetAnimal,
            // which then only shows the pet.
            if (Player.Instance.CurrentItem.ID() == 13201 && animalItem != null && animalItem.animalData != null && animalItem.animalData.hunger < 5)
                return true;
            return false;
        }

        /// <summary>
        /// Only reached after AnimalReadyToFeed returned true, so the data exists. One unit is
        /// taken from the player's selected slot and 5 farming EXP is granted.
        /// </summary>
        private void FeedAnimal()
        {
            Player.Instance.Pet();

            SetAnimationState(2, 2f);
            Emote(true, 0.33f);

            Player.Instance.AddEXP(ProfessionType.Farming, 5);
            Player.Instance.Inventory.RemoveItemAt(Player.Instance.ItemIndex, 1);

            animalItem.animalData.hunger = (byte) Mathf.Clamp(animalItem.animalData.hunger + 1, 0, 5);

            // Listeners receive the data after hunger has already been raised.
            onAnimalEvent?.Invoke(animalItem.animalData, AnimalEventType.Feed);
        }

        private void PetAnimal()
        {
            Player.Instance.Pet();
            SetAnimationState(2, 2f);
            Emote(true, 0.33f);

            // Without data (an animal not placed from an item) there is nothing to raise or send.
            if (animalItem == null || animalItem.animalData == null)
                return;

            // if the animal is hungry or it's already dropped an item that day, it will not drop
            if (!animalItem.animalData.droppedItem && animalItem.animalData.hunger > 0)
            {
                // Dropping pays 10 EXP, and the no-drop branch pays 2.
                Player.Instance.AddEXP(ProfessionType.Farming, 10);

                // With the "Farming3a" node unlocked, there is a 15% chance of 2 drops instead of
                // 1.
                int dropCount = SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming3a") && Utilities.Chance(0.15f) ? 2 : 1;

                // chance for one more if relationships high
                if (Utilities.Chance(animalItem.animalData.relationship / 25f))
                    dropCount += 1;

                // The relationship roll adds one more drop; relationship 10 gives a 0.4 chance and
                // relationship 5 gives 0.2, so at most three pickups spawn at the graphics
                // position, each of amountToDrop units of itemToDrop.
                for (int i = 0; i < dropCount; i++)
                {
                    Pickup.Spawn(graphics.position.x, graphics.position.y, graphics.position.z, itemToDrop.id, amountToDrop, false);
                }

                animalItem.animalData.relationship = Mathf.Clamp(animalItem.animalData.relationship + 1, 0, 10);
                // Blocks further drops until DayCycle.OnDayStart clears the flag.
                animalItem.animalData.droppedItem = true;
            }
            else // otherwise, a tiny bit of relationship is gained
            {
                Player.Instance.AddEXP(ProfessionType.Farming, 2);
                animalItem.animalData.relationship = Mathf.Clamp(animalItem.animalData.relationship + 0.1f, 0, 10);
            }

            onAnimalEvent?.Invoke(animalItem.animalData, AnimalEventType.Pet);
        }
        /// <summary>
        /// Does nothing while canPickup is false or animation equals 2; otherwise it adds
        /// animalItem to the inventory and has NPCManager delete this animal.
        /// </summary>
        private void PickupAnimal()
        {
            // pick up animal and add it to inventory if there is room
            if (canPickup && !(animation == 2))
            {
                Player.Instance.Inventory.AddItem(animalItem, 1, 0, true);
                SingletonBehaviour<NPCManager>.Instance.DeleteAnimal(this, true);
            }
        }

        /// <summary>
        /// EndInteract, Target and UnTarget take no action.
        /// </summary>
        public void EndInteract(int interactType)
        {
        }

        public void Target()
        {
        }

        public void UnTarget()
        {
        }
        public Transform Transform => transform;
        /// <summary>
        /// The first interaction text matches what Interact will do (Feed or Pet), and a Pickup
        /// entry is added only when canPickup is set; canInteract follows Active.
        /// </summary>
        public InteractionInfo InteractionPoint
        {
            get
            {
                // offset pickup animal space
                InteractionInfo info = new InteractionInfo { transform = transform, interactionPoint = transform.position + new Vector3(width - 0.125f, -0.005f, -0.005f) + new Vector3(0f, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO), interactionText = canPickup ? new List<string> { AnimalReadyToFeed() ? "Feed " + GetName() : "Pet " + GetName(), "Pickup " + GetName() } : new List<string> { AnimalReadyToFeed() ? "Feed " + GetName() : "Pet " + GetName() } };
                info.canInteract = Active;
                return info;
            }
        }
        /// <summary>
        /// Falls back from the saved name to animalName, then to the GameObject name with "(Clone)"
        /// removed, e.g. "Cow(Clone)" becomes "Cow".
        /// </summary>
        private string GetName()
        {
            if (animalItem != null && animalItem.animalData != null && !animalItem.animalData.name.IsNullOrWhitespace())
                return animalItem.animalData.name;
            if (!animalName.IsNullOrWhitespace()) return animalName;
            return Regex.Replace(name, @"\(Clone\)", "");
        }

        protected virtual void OnMouseOver()
        {
            // Within 4 units with the inventory closed, Use2 is blocked so a right-click here
            // picks the animal up.
            if ((Player.Instance.transform.position - transform.position).magnitude < 4f && !UIHandler.InventoryOpen)
            {
                PlayerInput.AddDisableButton("animal", Button.Use2);
                MouseVisualManager.Instance.SetUse();

                if (Input.GetMouseButtonDown(1))
                {
                    PickupAnimal();
                }
            }
            else
            {
                MouseVisualManager.Instance.SetDefault();
                // Re-enables Use2 after 0.5 s; the true argument makes the delay ignore
                // Time.timeScale.
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    PlayerInput.RemoveDisableButton("animal", Button.Use2);
                }, true);
            }
        }

        /// <summary>
        /// Leaving the animal restores Use2 the same delayed way and resets the cursor.
        /// </summary>
        protected virtual void OnMouseExit()
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                PlayerInput.RemoveDisableButton("animal", Button.Use2);
            }, true);
            MouseVisualManager.Instance.SetDefault();
        }

        /// <summary>
        /// Restores Use2 and the cursor when the animal is disabled, as on mouse exit.
        /// </summary>
        protected void OnDisable()
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                PlayerInput.RemoveDisableButton("animal", Button.Use2);
            }, true);
            MouseVisualManager.Instance.SetDefault();
        }
    }
}
