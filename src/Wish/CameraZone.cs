/*
 * Overrides the owning player's camera zoom with this zone's level while the player is inside the
 * trigger, and restores a zoom of 7.5 on exit. Only the local owner is affected, and an exit
 * during an active cutscene leaves the override in place.
 */
using UnityEngine;

namespace Wish
{
    public class CameraZone : MonoBehaviour
    {
        public float cameraZoomLevel;
        private BoxCollider2D _bounds;
        private static CameraZone ActiveBounds { get; set; }

        private void Awake()
        {
            _bounds = GetComponent<BoxCollider2D>();
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            var player = collider.GetComponent<Player>();
            if (player && player.IsOwner)
            {
                player.OverrideCameraZoomLevel = true;
                player.CameraZoomLevel = cameraZoomLevel;
                ActiveBounds = this;
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            var player = collider.GetComponent<Player>();
            if (player && player.IsOwner && !Cutscene.Active)
            {
                player.OverrideCameraZoomLevel = false;
                player.CameraZoomLevel = 7.5f;
            }
        }
    }
}
