/*
 * Serializable data pairing character and world progress tokens with an animator controller; it
 * holds no logic of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    public class ProgressBasedAnimator
    {
        public List<Progress> characterProgressToken;
        public List<Progress> worldProgressToken;
        public RuntimeAnimatorController animator;
    }
}
