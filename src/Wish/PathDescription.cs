/*
 * A serializable waypoint made of a 2D location, a teleport flag, a scene name string and an
 * optional callback.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.Events;
namespace Wish
{
    [System.Serializable]
    public class PathDescription : ICloneable
    {
        [HorizontalGroup("1", Width = 200, LabelWidth = 60)]
        public Vector2 location;

        [HorizontalGroup("1", LabelWidth = 60)]
        [HorizontalGroup("1", Width = 100, LabelWidth = 60)]
        public bool teleport;

        [HideInInspector]
        [SerializeField]
        public string sceneToLoadString;
        public UnityAction action;

        /// <summary>
        /// Copies each member; both copies share the same action delegate.
        /// </summary>
        public object Clone()
        {
            var copy = new PathDescription()
            {
                location = location,
                teleport = teleport,
                action = action,
                sceneToLoadString = sceneToLoadString
            };
            return copy;
        }
    }
}
