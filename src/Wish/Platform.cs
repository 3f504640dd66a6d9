/*
 * Each LateUpdate, enables each platform collider only while the player's graphics are higher in z
 * than the platform's graphics plus that collider's offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class Platform : Entity
    {
        [SerializeField] private List<PlatformCollider> colliders;
        private void LateUpdate()
        {
            if (!Player.Instance)
                return;

            foreach (PlatformCollider platformCollider in colliders)
            {
                // For example, with platform z 1.0 and offset 0.05, the collider is on only while
                // the player's z exceeds 1.05.
                platformCollider.collider.enabled = Player.Instance.Graphics.position.z > graphics.position.z + platformCollider.offset;
            }
        }
    }

    [Serializable]
    public class PlatformCollider
    {
        public Collider2D collider;
        /// <summary>
        /// Default margin above the platform height.
        /// </summary>
        public float offset = 0.05f;
    }
}
