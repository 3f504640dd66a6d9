/*
 * A plain data holder pairing an integer interaction type with an IInteractable target.
 */
using UnityEngine;

namespace Wish
{
    public class Interaction
    {
        public int interactionType;
        public IInteractable interactable;
    }
}
