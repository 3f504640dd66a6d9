/*
 * A one-shot chest decoration. Interacting opens it, spills random drops and awards exploration
 * experience, then deletes the chest from the scene. The opening flag in its serialized meta stops
 * a second open while the routine runs, and it is broadcast to other peers before any drops spawn.
 */
using System.Collections;
using UnityEngine;
using ZeroFormatter;

namespace Wish
{
    public class TreasureChest : Decoration, IInteractable
    {
        protected Animator animator;

        [SerializeField]
        protected RandomArray drops;
        [SerializeField]
        protected float foragingEXP;

        protected TreasureChestData data;

        protected override void Awake()
        {
            base.Awake();
            animator = GetComponentInChildren<Animator>();
        }

        public void Open()
        {
            // Ignored while an open is already in progress.
            if (!data.opening)
            {
                animator.SetBool("Open", true);
                StartCoroutine(OpenRoutine());
            }      
        }
        public void Close()
        {
            animator.SetBool("Open", false);
        }

        public override void SaveMeta()
        {
            base.SaveMeta();
            meta = ZeroFormatterSerializer.Serialize(data);
        }

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);
            if (!DeserializeMeta(decorationData.meta, out data)) 
            {
                data = new TreasureChestData
                {
                    opening = false
                };
            }

            // Loading always clears the flag, so a chest saved mid-open can be opened again.
            data.opening = false;
        }

        public override void SendNewMeta(byte[] newMeta)
        {
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }

        public override void ReceiveNewMeta(byte[] newMeta)
        {
            if (!DeserializeMeta(newMeta, out data))
            {
                data = new TreasureChestData()
                {
                    opening = false
                };
            }
        }

        protected IEnumerator OpenRoutine()
        {
            // The flag is saved and sent before the drops, so copies receiving this meta also
            // refuse to open.
            data.opening = true;
            SaveMeta();
            SendNewMeta(meta);

            if (foragingEXP > 0)
            {
                Player.Instance.AddEXP(ProfessionType.Exploration, foragingEXP);
            }

            // Ten drops spawn 0.15 seconds apart. The last Spawn argument falls from 1.65 for the
            // first (0.3 + 9 × 0.15) to 0.3 for the tenth.
            for (int i = 1; i <= 10; i++)
            {
                ItemData drop = drops.RandomItem(out int amount);
                // Drops spawn at x + size.x / 12 - 0.5, so a size.x of 12 gives x + 0.5.
                Pickup.Spawn(transform.position.x + size.x / 2f / 6f - 0.5f, transform.position.y, 
                    transform.position.z, drop.id, amount, false, 0.4f, Pickup.BounceAnimation.Normal,
                    0.3f + (10 - i) * 0.15f);
                yield return new WaitForSeconds(0.15f);
            }

            // An extra fixed pickup spawns when the character's exploration profession has the
            // Foraging2c node.
            if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging2c"))
            {
                Pickup.Spawn(transform.position.x + size.x / 2f / 6f - 0.5f, transform.position.y, 
                    transform.position.z, 60000, 200, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f);
            }

            // Removes the chest from the active scene once everything has spawned.
            SingletonBehaviour<GameManager>.Instance?.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex);
        }

        public void Interact(int interactType)
        {
            Open();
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

        /// <summary>
        /// The prompt sits size.x / 6 to the right of the chest, shifted by (0, 0.707, -0.707).
        /// </summary>
        public InteractionInfo InteractionPoint =>
           new InteractionInfo
           {
               transform = transform,
               interactionPoint = transform.position + new Vector3(size.x / 6f, 
               0 - 0.005f, 0 - 0.005f) + new Vector3(0, 1 / Mathf.Sqrt(2), - 1 / Mathf.Sqrt(2)),
               interactionText = new System.Collections.Generic.List<string>
               {
                    "Open"
               }
           };

    }
}
