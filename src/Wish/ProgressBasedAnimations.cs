/*
 * Serializable pairing of a fallback animator controller with a list of progress-based animator
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    public class ProgressBasedAnimations
    {
        public RuntimeAnimatorController defaultAnimator;

        public List<ProgressBasedAnimator> animations;
    }
}
