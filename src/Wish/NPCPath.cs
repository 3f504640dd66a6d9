/*
 * Defines a Unity asset, created from the editor's asset menu, that holds character and world
 * progress token lists, path descriptions and a priority that defaults to 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Wish
{
    [Serializable]
    [CreateAssetMenu(fileName = "NPCPath", menuName = "NPCPath", order = 12)]
    public class NPCPath : ScriptableObject
    {
        public List<Progress> characterProgressTokens;
        public List<Progress> worldProgressTokens;
        public List<NPCPathDescription> paths;
        public int priority = 1;
    }

}
