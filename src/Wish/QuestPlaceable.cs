/*
 * A world object that completes one quest step when the player places an item on it. Interact
 * takes one itemToPlace from the inventory and writes 1f under progressTrigger into both the live
 * quest and the saved quest data. LoadQuest restores the placed state from those stored bytes.
 * UpdateVisual shows the mesh at full opacity once placed and at half opacity before that.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ZeroFormatter;
using QFSW.QC;

namespace Wish
{
    public class QuestPlaceable : Entity, IInteractable, IQuestItem
    {
        [SerializeField]
        private ItemData itemToPlace;
        [SerializeField]
        private QuestAsset quest;
        [SerializeField]
        private string progressTrigger;
        private bool interacted = false;
        private Collider2D collider;

        protected virtual void Start()
        {
            collider = GetComponent<Collider2D>();
        }

        protected virtual void FixedUpdate()
        {
            if(Player.Instance)
            {
            }
        }

        public void Interact(int interactType)
        {
            // Once the item is placed, further interactions do nothing, so the item is taken at
            // most once per load.
            if(interacted)
                return;

            if(Player.Instance.Inventory.HasEnough(itemToPlace.id))
            {
                Player.Instance.Inventory.RemoveItem(itemToPlace.id, amount: 1);
                // Writing the same bytes into the live quest and into the save keeps both in
                // agreement; LoadQuest reads them back as a float and treats 1 or more as done.
                Player.Instance.QuestList.GetQuest(quest.name).progress[progressTrigger] = BitConverter.GetBytes(1f);
                SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData[quest.name][progressTrigger] = BitConverter.GetBytes(1f);
                interacted = true;
                UpdateVisual();
            }
        }

        private void UpdateVisual()
        {
            MeshGenerator meshGenerator = GetComponentInChildren<MeshGenerator>();
            meshGenerator.GenerateMesh();
            meshGenerator.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, interacted ? 1f : 0.5f));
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

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }

        public InteractionInfo InteractionPoint
        {
            get
            {
                // The point is the object's position moved by (1, -0.005, -0.005) plus (0, 0.7071,
                // -0.7071), giving about (1, 0.702, -0.712) from it; canInteract mirrors the
                // checks made in Interact.
                InteractionInfo info = new InteractionInfo
                {
                    transform = transform,
                    interactionPoint = transform.position + new Vector3(1f, -0.005f, -0.005f) + new Vector3(0f, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
                    interactionText = new List<string> { "Place Jun's Flower" },
                    canInteract = !this.interacted && Player.Instance.Inventory.HasEnough(itemToPlace.id)
                };
                return info;
            }
        }

        public QuestAsset Quest
        {
            get
            {
                return quest;
            }
        }

        public GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }

        public void LoadQuest(Quest questToLoad)
        {
            byte[] progressBytes;
            // A missing key or null bytes leave the current state unchanged, but the visual is
            // refreshed either way, so an unplaced object still shows at half opacity.
            if (questToLoad.progress.TryGetValue(progressTrigger, out progressBytes))
            {
                if (progressBytes != null)
                {
                    if (BitConverter.ToSingle(progressBytes, 0) >= 1f)
                    {
                        interacted = true;
                    }
                }
            }
            UpdateVisual();
        }

        protected virtual void OnMouseOver()
        {
        }

        private void OnMouseExit()
        {
        }
    }
}
