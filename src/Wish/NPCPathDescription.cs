/*
 * Serializable route entry for an NPC: a name, an hour (6 by default), ordered path steps and a
 * final facing direction; editing the steps in the Inspector invokes DrawPath.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish {
    [System.Serializable]
    public class NPCPathDescription
    {
        [Title("NPC Path")]
        [Space]
        public string name = "";
        public float hour = 6f;
        
        [OnValueChanged("DrawPath")]
        [ListDrawerSettings(ShowPaging = false)]
        [Space]
        public List<PathDescription> path = new List<PathDescription>();
        public Direction endFacingDirection = Direction.South;
    }
}
