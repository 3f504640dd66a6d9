/*
 * Makes a tree that, on its first inspection, advances the character's shared "NelvariTree"
 * counter, which the gate riddle reads. Interact shows the line chosen by that counter.
 * EndInteract adds one to the counter once per treeIndex, guarded by a per-tree flag in GameSave,
 * and clears the tree's active state. Initialize sets active, which InteractionPoint reports as
 * canInteract, only while the third quest is held and this tree is not yet done.
 */
using System.Collections.Generic;
using UnityEngine;
using WishNetworking;

namespace Wish
{
    public class NelvariTree : Decoration, IInteractable, IInitializeOnSceneLoad
    {
        [SerializeField] List<string> text;

        /// <summary>
        /// Selects this tree's completion flag; trees with the same index share one flag and one
        /// counter step.
        /// </summary>
        public int treeIndex;

        bool interacting;
        bool active;

        public void Interact(int interactType)
        {
            if (interacting)
                return;

            interacting = true;
            DialogueController.Instance.CancelDialogue();
            DialogueController.Instance.SetDefaultBox("");
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    GetText(GameSave.Instance.GetProgressIntCharacter("NelvariTree")),
                }
            }, null, true);
        }
        public void EndInteract(int interactType)
        {
            // Only the first finished interaction per tree adds to the counter; the flag makes
            // later visits change nothing.
            if (interacting && !GameSave.Instance.GetProgressBoolCharacter($"CompleteNelvariTree{treeIndex}"))
            {
                GameSave.Instance.SetProgressIntCharacter("NelvariTree", GameSave.Instance.GetProgressIntCharacter("NelvariTree") + 1);
                GameSave.Instance.SetProgressBoolCharacter($"CompleteNelvariTree{treeIndex}", true);
                DisableSparkles();
            }

            DialogueController.Instance.CancelDialogue();
            interacting = false;
        }
        public void Target() { }
        public void UnTarget() { }

        public override InteractionInfo InteractionPoint
        {
            get
            {
                Vector3 standardOffset    = new Vector3(size.x / 6, -0.005f, -0.005f);
                Vector3 perspectiveOffset = new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO);

                return new InteractionInfo
                {
                    transform = transform,
                    interactionPoint = transform.position + standardOffset + perspectiveOffset,
                    interactionText = new List<string> { { $"Inspect" } },
                    canInteract = active
                };
            }
        }

        string GetText(int index)
        {
            // Counters past the end reuse the last line: with three lines and a counter of 5,
            // text[2] is shown. The list must not be empty.
            return text[Mathf.Min(index, text.Count - 1)];
        }

        void EnableSparkles()
        {
            active = true;
        }
        void DisableSparkles()
        {
            active = false;
        }

        public void Initialize()
        {
            // Finished trees, and trees met while the third quest is not held, stay inactive.
            if (GameSave.Instance.GetProgressBoolCharacter($"CompleteNelvariTree{treeIndex}")
                || !Player.Instance.QuestList.HasQuest("TheMysteryOfNelvari3Quest"))
            {
                DisableSparkles();
                return;
            }

            EnableSparkles();
        }
        public int Order => 1001;
    }
}
