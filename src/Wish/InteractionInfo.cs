/*
 * Data describing an interaction: the target transform, the point, the prompt texts, whether it is
 * allowed, and which InteractionType applies.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class InteractionInfo
    {
        public Transform      transform;
        public Vector3        interactionPoint;
        public List<string>   interactionText;
        public bool           canInteract    = true;
        public InteractionType interactionType = InteractionType.Both;
    }
}
