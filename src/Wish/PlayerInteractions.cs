/*
 * Tracks what the player can interact with and draws a prompt and an outline for the nearest one.
 * Trigger enter and exit add and remove interactables. Each one gets an Interaction entry for
 * every item in its interactionText, and interactionCount counts the adds so its entries are
 * dropped only when every add has been matched by a remove. Update prunes entries that are
 * destroyed or no longer interactable and sorts the rest nearest first. LateUpdate then takes the
 * first entry as currentTarget, places the prompt object and copies the target's mesh into a
 * shared outline. Mouse interactables are kept in a separate list that is only pruned and
 * untargeted.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Wish
{
    public class PlayerInteractions : MonoBehaviour
    {
        /// <summary>
        /// Holds one entry per interactable and interaction type pair, sorted nearest first at the
        /// end of each Update.
        /// </summary>
        public List<Interaction> Interactables { get; private set; } = new List<Interaction>();
        public List<IInteractable> MouseInteractables { get; private set; } = new List<IInteractable>();

        /// <summary>
        /// Counts how many times AddInteractable was called for each interactable. For example,
        /// entering two trigger colliders of one object gives 2, and leaving one of them drops it
        /// to 1 while its entries stay.
        /// </summary>
        public Dictionary<IInteractable, int> interactionCount = new Dictionary<IInteractable, int>();

        /// <summary>
        /// Returns the interactable of the first sorted entry, or null when the list is empty.
        /// </summary>
        public IInteractable FirstInteractable { get { return GetMainTarget(); }}

        private WorldInteraction worldInteraction = default;
        private MeshGenerator outline = default;
        private Interaction currentTarget = default;

        private Tween fadeTween = default;
        private CanvasGroup canvasGroup = default;

        private bool mainTargetIsMouseInteractable = default;

        private int interactionIndex = default;

        /// <summary>
        /// Creates the prompt object and the outline object once and keeps both across scene loads.
        /// The prompt starts inactive, and its first child's CanvasGroup is what the fade-in
        /// animates.
        /// </summary>
        private void Start()
        {
            worldInteraction = Instantiate(SingletonBehaviour<Prefabs>.Instance.interaction);
            canvasGroup = worldInteraction.transform.GetChild(0).GetComponent<CanvasGroup>();
            DontDestroyOnLoad(worldInteraction.gameObject);
            worldInteraction.gameObject.SetActive(false);

            GameObject outlineObject = new GameObject("Outline");
            outlineObject.transform.parent = null;
            DontDestroyOnLoad(outlineObject);

            outline = outlineObject.AddComponent<MeshGenerator>();
            outline.shader = Resources.Load<Material>("Materials/Outline");
        }

        private void OnEnable()
        {
            // Empties the sorted list whenever a scene unloads. interactionCount and
            // MouseInteractables are left as they are.
            SceneManager.sceneUnloaded += ClearInteractables;
        }

        private void OnDisable()
        {
            SceneManager.sceneUnloaded -= ClearInteractables;
        }

        private void ClearInteractables(Scene scene)
        {
            Interactables.Clear();
        }

        private void Update()
        {
            if (!Player.Instance) return;

            // Iterates over a copy because RemoveInteractable changes the list during the loop.
            foreach (var target in Interactables.ToArray())
            {
                // The Equals(null) check also catches Unity objects that have been destroyed while
                // the C# reference is still set.
                if (target.interactable == null || target.interactable.Equals(null))
                {
                    RemoveInteractable(target.interactable);
                    continue;
                }

                InteractionInfo info = target.interactable.InteractionPoint;

                // Entries are dropped when their transform is gone, interaction is disabled, or
                // the type is MouseOnly. Each call lowers the count once, so entries stay while
                // other adds are still outstanding.
                if (!info.transform || !info.transform.gameObject || !info.canInteract || info.interactionType == InteractionType.MouseOnly)
                {
                    RemoveInteractable(target.interactable);
                }
                else if (target != currentTarget)
                {
                    // Leaves only the current target targeted. currentTarget was chosen in the
                    // previous LateUpdate, so this compares against last frame's choice.
                    target.interactable.UnTarget();
                }
            }

            foreach (var target in MouseInteractables.ToArray())
            {
                if (target == null || target.Equals(null))
                {
                    RemoveMouseInteractable(target);
                    continue;
                }

                InteractionInfo info = target.InteractionPoint;

                if (!info.transform || !info.transform.gameObject || !info.canInteract || info.interactionType == InteractionType.None)
                {
                    RemoveMouseInteractable(target);
                }
                else if ((object)target != (object)currentTarget)
                {
                    target.UnTarget();
                }
            }
            
            // Measures the distance in 2D from the player to the interaction transform shifted by
            // half a unit on x and y. For example, the player at (0,0) and a transform at (2,0)
            // give the point (2.5,0.5), about 2.55 away. OrderBy is stable, so the several types
            // of one interactable keep their order.
            Interactables = Interactables.OrderBy(x => Vector2.Distance(Player.Instance.transform.position, x.interactable.InteractionPoint.transform.position + new Vector3(.5f, .5f))).ToList();
        }

        private void LateUpdate()
        {
            // The previous active state is saved before the forced deactivate, so the fade-in
            // below plays only when the prompt was hidden last frame.
            bool wasActiveInHierarchy = worldInteraction.gameObject.activeInHierarchy;

            worldInteraction.gameObject.SetActive(false);

            if (Interactables.Count <= 0)
            {
                outline.gameObject.SetActive(false);
                return;
            }

            if (!wasActiveInHierarchy)
            {
                // Any running tween on the transform is completed first. The prompt then moves in
                // from 0.35 along local z, and its alpha rises from 0.1 to 1.
                canvasGroup.transform.DOKill(true);
                canvasGroup.transform.DOLocalMoveZ(.35f, .3f).From(true);
                canvasGroup.alpha = .1f;
                canvasGroup.DOFade(1, .35f);
            }


            worldInteraction.gameObject.SetActive(true);
            
            interactionIndex = 0;
            // Always 0 here.
            interactionIndex = Mathf.Clamp(interactionIndex, 0, Interactables.Count - 1);

            worldInteraction.SetInteractionImage(interactionIndex);

            // Only Interactables is indexed; the early return above ensures it is not empty.
            currentTarget = Interactables[0];

            InteractionInfo info = currentTarget.interactable.InteractionPoint;
            currentTarget.interactable.Target();

            // A blank text for the target's type moves the prompt 1000 units along x, clears its
            // text and hides the outline, while the target itself stays targeted.
            if (info.interactionText[currentTarget.interactionType].IsNullOrWhitespace())
            {
                worldInteraction.transform.position = info.interactionPoint + new Vector3(1000, -.05f, -.05f);
                worldInteraction.SetInteractionText(null);
                outline.gameObject.SetActive(false);
                return;
            }

            if (!mainTargetIsMouseInteractable)
            {
                worldInteraction.interactionObject.SetActive(true);
                // Each extra entry raises y and z by 0.275. For example, with three entries y is
                // -1.05 + 0.55 - 10 = -10.5.
                worldInteraction.transform.position = info.interactionPoint + new Vector3(.125f, -1.05f + (Interactables.Count - 1) * .275f-10, -1.05f + (Interactables.Count - 1) * .275f-10);
            }
            else
            {
                worldInteraction.interactionObject.SetActive(false);
                Vector2 mousePosition = Utilities.MousePositionExact();
                worldInteraction.transform.position = new Vector3(mousePosition.x, mousePosition.y, 0) + new Vector3(.05f, -10.05f, -9.9f);
            }

            List<string> interactionText = new List<string>();

            // Shows the text at index 0 of the first entry, while the blank check above used
            // currentTarget's type.
            interactionText.Add(Interactables[0].interactable.InteractionPoint.interactionText[0]);
            worldInteraction.SetInteractionText(interactionText);

            // The outline copies the sprite, flip and squares of the first MeshGenerator under the
            // target, with a small offset, and regenerates its mesh. Without one, the outline is
            // hidden.
            MeshGenerator generator = info.transform.GetComponentInChildren<MeshGenerator>();
            
            if (generator)
            {
                outline.gameObject.SetActive(true);
                outline.enabled = true;

                outline.transform.position = generator.transform.position + new Vector3(0, -.005f, -.005f);
                outline.sprite = generator.sprite;
                outline.flip = generator.flip;
                outline.Squares = generator.Squares;
                outline.GenerateMesh();

            }
            else
            {
                outline.gameObject.SetActive(false);
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (!isActiveAndEnabled) return;

            // Prefers the component on the attached rigidbody, so colliders on child objects
            // resolve to the body that owns them.
            IInteractable interactable = collider.attachedRigidbody ? collider.attachedRigidbody.GetComponent<IInteractable>() : collider.GetComponent<IInteractable>();

            if (interactable != null && interactable.InteractionPoint.interactionType != InteractionType.MouseOnly)
            {
                // A collider that is not interactable on entry counts as a remove and lowers the
                // count.
                if (interactable.InteractionPoint.canInteract)
                {
                    AddInteractable(interactable);
                }
                else
                {
                    RemoveInteractable(interactable);
                }
                    
            }
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            IInteractable interactable = collider.attachedRigidbody ? collider.attachedRigidbody.GetComponent<IInteractable>() : collider.GetComponent<IInteractable>();
            if (interactable != null && interactable.InteractionPoint.interactionType != InteractionType.MouseOnly)
            {
                // The target is untargeted and its interaction ended only when this exit removed
                // its last count and some entries were actually removed.
                if (RemoveInteractable(interactable))
                {
                    interactable.UnTarget();
                    interactable.EndInteract(0);
                }
                    
            }
        }

        /// <summary>
        /// Adds one entry for each interaction text with types 0 up to Count-1; for example, two
        /// texts give types 0 and 1. The count rises on every call, even when the entries already
        /// exist.
        /// </summary>
        public void AddInteractable(IInteractable interactable)
        {
            for (int i = 0; i < interactable.InteractionPoint.interactionText.Count; i++)
            {
                AddInteractable(new Interaction { interactable = interactable, interactionType = i });
            }

            if (interactionCount.ContainsKey(interactable))
            {
                interactionCount[interactable]++;
            }
            else
            {
                interactionCount[interactable] = 1;
            }
        }

        public void AddInteractable(Interaction interactable)
        {
            // Skips an entry whose interactable and type pair is already listed, so repeated adds
            // don't duplicate prompts.
            if (!Interactables.Any(x => x.interactable == interactable.interactable && x.interactionType == interactable.interactionType))
            {
                Interactables.Add(interactable);
            }
        }

        /// <summary>
        /// Returns true only when the count reaches zero and at least one entry was removed. An
        /// interactable with no count returns false and changes nothing. For example, a count of 2
        /// drops to 1, returns false, and the entries stay.
        /// </summary>
        public bool RemoveInteractable(IInteractable interactable)
        {
            if (interactionCount.ContainsKey(interactable))
            {
                interactionCount[interactable]--;
                if (interactionCount[interactable] <= 0)
                {
                    interactionCount.Remove(interactable);
                    return Interactables.RemoveAll(x => x.interactable == interactable) > 0;
                }
                
            }
            return false;
        }

        /// <summary>
        /// Mouse interactables are kept without counting, so a single remove drops them.
        /// </summary>
        public void AddMouseInteractable(IInteractable interactable)
        {
            if (!MouseInteractables.Contains(interactable))
            {
                MouseInteractables.Add(interactable);
            }
        }

        public void RemoveMouseInteractable(IInteractable interactable)
        {
            MouseInteractables.Remove(interactable);
        }

        public void ClearInteractables()
        {
            Interactables.Clear();
        }

        private IInteractable GetMainTarget()
        {
            if (Interactables.Count <= 0) return null;
            return Interactables[0].interactable;
        }

        /// <summary>
        /// Returns 0 when nothing is listed; otherwise it returns the type of the target chosen in
        /// the last LateUpdate.
        /// </summary>
        public int GetInteractionType()
        {
            if (!(Interactables?.Count > 0)) return 0;
            return currentTarget.interactionType;
        }
    }
}
