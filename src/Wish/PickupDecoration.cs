/*
 * Handles a placed decoration the player can pick. Awake builds its mesh from the item's icon.
 * Interact gives the item, applies an optional heal and mana bonus, grants exploration EXP, and
 * finally deletes the object from the active scene's grid.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class PickupDecoration : Decoration, IInteractable
    {
        [SerializeField] protected ItemData itemData;

        [SerializeField] protected float foragingEXP;
        
        protected MeshGenerator meshGenerator;

        protected override void Awake()
        {
            base.Awake();
            meshGenerator = GetComponentInChildren<MeshGenerator>();
            // The sprite must be assigned before GenerateMesh so the mesh is built from the item
            // icon.
            meshGenerator.sprite = itemData.icon;
            meshGenerator.GenerateMesh();
        }

        public virtual void Interact(int interactType)
        {
            Player.Instance.Pickup(itemData);
            AddHealthAndMana();
            
            // Zero or negative EXP values grant nothing.
            if (foragingEXP > 0)
            {
                Player.Instance.AddEXP(ProfessionType.Exploration, foragingEXP);
            }
            

            // Deletion comes last, after all rewards have been given.
            SingletonBehaviour<GameManager>.Instance.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex);
        }

        protected void AddHealthAndMana()
        {
            // With the Foraging4a node unlocked, each pick heals 6 and restores 6 mana.
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging4a"))
            {
                Player.Instance.Heal(6);
                Player.Instance.AddMana(6);
            }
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



        public Transform Transform => transform;
        public InteractionInfo InteractionPoint
        {
            get
            {
                // The x offset scales with size: size.x 3 gives 0.5, and then a unit step is taken
                // along the (0, 1/√2, −1/√2) diagonal.
                return new InteractionInfo()
                {
                    transform = transform,
                    interactionText = new List<string>
                    {
                        "Pick"
                    },

                    interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) + new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO)
                };
            }
        }
    }
}
