/*
 * Runs a fruit tree that the player shakes to drop fruit pickups. Which fruit spots are filled is
 * kept as one boolean per entry of spots. WriteMeta writes them in order into meta and ReadMeta
 * reads them back, so the byte layout depends on spots keeping the same length. SetMeta loads or
 * randomly seeds the fruit, and UpdateMetaOvernight grows new fruit in the stored meta. Shake
 * plays the sway; for the local player it drops and clears the fruit and sends the new meta
 * through onShakeTree.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Events;
using UnityEngine.Rendering;

using DG.Tweening;

namespace Wish
{
    public class ForageTree : Decoration, IInteractable
    {
        [SerializeField]
        protected float forageEXP = 5;

        public SpriteRenderer[] spots;
        public ItemData fruitItem;

        /// <summary>
        /// Cleared at the end of Shake and set back one second later. Interact ignores input while
        /// it is false.
        /// </summary>
        private bool canShake = true;

        [SerializeField]
        protected ParticleSystem _treeHitParticle;

        [SerializeField]
        protected bool requireRelationship;

        private bool[] fruitActive;

        /// <summary>
        /// Raised after a local shake with the tree's x,y position and its new fruit meta.
        /// </summary>
        public static UnityEngine.Events.UnityAction<Vector2Int, byte[]> onShakeTree;

        protected override void Awake()
        {
            base.Awake();

            MeshGenerator meshGenerator = Graphics.GetComponent<MeshGenerator>();
            // Once the mesh exists, its material receives this tree's world position as shader
            // offsets.
            meshGenerator.OnMeshGenerated += delegate
            {
                graphics.GetComponent<Renderer>().material.SetFloat("_xOffset", transform.position.x);
                graphics.GetComponent<Renderer>().material.SetFloat("_yOffset", transform.position.y);
                graphics.GetComponent<Renderer>().material.SetFloat("_ZVal", transform.position.z);
            };
        }

        public void Interact(int interactType)
        {
            if (canShake)
                Shake(true);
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
        /// canInteract is true only while at least one spot holds fruit. It reads fruitActive, so
        /// SetMeta must have run first.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo
        {
            transform = transform,
            interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -.005f) + new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
            interactionText = new List<string>() { "Shake" },
            canInteract = fruitActive.Any(x => x)
        };

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);

            fruitActive = new bool[spots.Length];

            // Empty or missing meta means a tree with no saved state, so fruit is rolled fresh
            // instead of read.
            if (decorationData.meta != null && decorationData.meta.Length > 0)
            {
                ReadMeta();
            }
            else
            {
                SetInitialFruit();
            }

            // Rewrites meta from fruitActive, so after loading it holds exactly spots.Length
            // booleans.
            WriteMeta();
        }

        /// <summary>
        /// Works only on the stored bytes, not on the sprites. Existing fruit is kept and each
        /// empty spot gets another 33% roll, so fruit only accumulates overnight. With no meta a
        /// spot is rolled twice; if each roll succeeds a third of the time, it ends filled with
        /// chance 1 - 0.67 × 0.67, about 55%.
        /// </summary>
        public override void UpdateMetaOvernight(ref DecorationPositionData decorationData)
        {
            fruitActive = new bool[spots.Length];

            if (decorationData.meta == null || decorationData.meta.Length == 0)
            {
                for (int i = 0; i < spots.Length; i++)
                {
                    fruitActive[i] = Utilities.Chance(0.33f);
                }
            }
            else
            {
                // Expects at least spots.Length booleans; BinaryReader throws at the end of a
                // shorter stream.
                BinaryReader reader = new BinaryReader(new MemoryStream(decorationData.meta));

                for (int i = 0; i < spots.Length; i++)
                {
                    fruitActive[i] = reader.ReadBoolean();
                }
            }

            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);

            for (int i = 0; i < spots.Length; i++)
            {
                writer.Write(fruitActive[i] || Utilities.Chance(0.33f));
            }

            decorationData.meta = memoryStream.ToArray();
        }

        private void ReadMeta()
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(meta));

            for (int i = 0; i < spots.Length; i++)
            {
                SetFruit(i, reader.ReadBoolean());
            }
        }

        private void WriteMeta()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);

            for (int i = 0; i < spots.Length; i++)
            {
                writer.Write(fruitActive[i]);
            }

            meta = memoryStream.ToArray();
        }

        private void SetFruit(int index, bool active)
        {
            fruitActive[index] = active;
            // Shows the fruit item's icon on the spot, or clears the sprite when the spot is
            // empty, keeping sprite and flag in step.
            spots[index].sprite = active ? fruitItem.icon : null;
        }

        private void SetInitialFruit()
        {
            for (int i = 0; i < spots.Length; i++)
            {
                // Set each fruit to 33% chance of spawning initially
                SetFruit(i, Utilities.Chance(0.33f));
            }
        }


        public void Shake(bool fromLocalPlayer)
        {
            // When the tree needs a relationship, shaking is refused unless the fixed character
            // key exists with a value of at least 10. The player is paused until the dialogue
            // closes, and the method returns before any effect or cooldown.
            if (requireRelationship)
            {
                if (!SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships.ContainsKey("Claude") || SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships["Claude"] < 10)
                {
                    Player.Instance.AddPauseObject("forageTree");
                    DialogueController.Instance.SetDefaultBox();
                    DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>() { "Best not to steal from Claude's garden... Maybe if I get to know him better, he'll let me pick fruit from his garden." } }, delegate {
                        Player.Instance.RemovePauseObject("forageTree");
                    }, true);
                    return;
                }
            }

            ParticleManager.Instance.InstantiateParticle(_treeHitParticle, transform.position + new Vector3(.65f, 2.25f, -2.25f));

            AudioManager.Instance.PlayOneShot(SingletonBehaviour<Prefabs>.Instance.shakeTreeSound, transform.position, 0.25f, 0.1f, 1f, 1f);

            // Sways away from the player: dir is positive when the player stands left of a point
            // half a unit right of the tree. Example: tree at x 4 and player at x 3 give 1.5, so
            // direction is +0.95 × 0.85 = 0.8075.
            float dir = (transform.position + Vector3.right * .5f - Player.Instance.transform.position).x;
            float power = 0.95f;
            float direction = Mathf.Sign(dir) * power * .85f;

            // First sway goes out to 0.45 × direction and back over 2 × 0.16 s, then to -0.35 ×
            // direction and back over 2 × 0.125 s, then resets. That totals 0.57 s.
            DOVirtual.Float(0, (0.45f) * direction, 0.16f, (float x) => { Renderer.material.SetFloat("_Sway", x); }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(delegate {
                DOVirtual.Float(0, (-0.35f) * direction, 0.125f, (float x) => { Renderer.material.SetFloat("_Sway", x); }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(delegate {

                    Renderer.material.SetFloat("_Sway", 0f);
                });
            });

            // The 0.57 s delay starts this smaller second sway just as the first ends, and it runs
            // another 2 × 0.1 + 2 × 0.08 = 0.36 s.
            DOVirtual.Float(0, (0.25f) * direction, 0.1f, (float x) => { Renderer.material.SetFloat("_Sway", x); }).SetDelay(0.57f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(delegate {
                DOVirtual.Float(0, (-0.15f) * direction, 0.08f, (float x) => { Renderer.material.SetFloat("_Sway", x); }).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(delegate {
                    Renderer.material.SetFloat("_Sway", 0f);
                });
            });

            // Fruit, EXP and meta change only for the local player's shake. A remote shake, with
            // fromLocalPlayer false, plays just the effects.
            if (fromLocalPlayer)
            {
                Player.Instance.AddPauseObject("forage");
                Player.Instance.SetPlayerAnimation(new PlayerAnimation { facingDirection = Player.Instance.facingDirection, hold = WeaponHold.NoGrip, swing = SwingAnimation.Push });

                // Holds the player in the push animation for 0.66 s.
                DOVirtual.DelayedCall(0.66f, delegate
                {
                    Player.Instance.RemovePauseObject("forage");
                    Player.Instance.CancelPlayerAnimation();
                }, true);

                for (int i = 0; i < spots.Length; i++)
                {
                    if (fruitActive[i])
                    {
                        SetFruit(i, false);

                        Vector3 fruitPosition = spots[i].transform.position;

                        // giving x > y / 2 will make the pickups spawn mostly with x velocity, which works better for a tree
                        Pickup.Spawn(fruitPosition.x, fruitPosition.y, fruitPosition.z, fruitItem.id, 1, false, 0.4f, Pickup.BounceAnimation.Fall, 1.5f, 125f);

                        // With the Foraging8c node, each fruit also drops two extra pickups 0.1
                        // units left and right, three in total.
                        if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging8c", true))
                        {
                            Pickup.Spawn(fruitPosition.x + .1f, fruitPosition.y, fruitPosition.z, fruitItem.id, 1, false, 0.4f, Pickup.BounceAnimation.Fall, 1.5f, 125f);
                            Pickup.Spawn(fruitPosition.x - .1f, fruitPosition.y, fruitPosition.z, fruitItem.id, 1, false, 0.4f, Pickup.BounceAnimation.Fall, 1.5f, 125f);
                        }

                        // apply exp
                        Player.Instance.AddEXP(ProfessionType.Exploration, forageEXP);
                    }
                }

                // Saves the emptied spots and broadcasts the meta with only the x and y of the
                // position.
                WriteMeta();
                onShakeTree?.Invoke(new Vector2Int(Position.x, Position.y), meta);
            }

            canShake = false;
            DOVirtual.DelayedCall(1, delegate {
                canShake = true;
            });
        }
    }

    /// <summary>
    /// Plain settings object passed to Player.SetPlayerAnimation; hideUseItem defaults to false.
    /// </summary>
    public class PlayerAnimation
    {
        public Direction facingDirection;
        public SwingAnimation swing;
        public WeaponHold hold;
        public bool hideUseItem = false;
    }
}
