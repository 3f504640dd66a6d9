/*
 * Makes a decoration interactable: interacting opens the cooking UI, ending the interaction closes
 * it, and targeting does nothing. The interaction point is rebuilt on each read, offset from the
 * pot's position and labelled "Cook".
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class CookingPot : Decoration, IInteractable
    {
        public void Interact(int interactType)
        {
            UIHandler.Instance.OpenCookingUI();
        }

        public void EndInteract(int interactType)
        {
            UIHandler.Instance.CloseCookingUI();
        }

        public void Target()
        {
            
        }

        public void UnTarget()
        {
        }


        public Transform Transform => transform;

        /// <summary>
        /// A new InteractionInfo and text list are created on every access, so callers each get
        /// their own copy.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo()
        {
            transform = transform,
            interactionPoint = transform.position + new Vector3(1f, -.005f, -.005f) + new Vector3(0f, .70710677f, -.70710677f),
            interactionText = new List<string>(){"Cook"}
        };
    }
}
