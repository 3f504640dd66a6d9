/*
 * Each LateUpdate pushes the player down at 3 units per second while the player's graphics sit at
 * or beyond the world tree's depth under the player.
 */
using UnityEngine;

namespace Wish
{
    public class WorldTree : Entity
    {
        [SerializeField] private Transform restartSpot;
        [SerializeField] private LayerMask worldTreeLayerMask;
        
        private void LateUpdate()
        {
            Vector2 pos = Player.Instance.transform.position;
            float graphicsZ = 500;
            
            // Casts a box with half-extents of 0.25 from z = -100 forward 200 units against
            // worldTreeLayerMask; without a hit, the threshold stays at 500.
            if (Physics.BoxCast(new Vector3(pos.x,pos.y,-100), Vector3.one / 4.0f, Vector3.forward, out RaycastHit hit, Quaternion.identity, 200.0f, worldTreeLayerMask))
            {
                graphicsZ = hit.point.z;
            }

            if (Player.Instance.Graphics.position.z >= graphicsZ)
            {
                Player.Instance.transform.position -= new Vector3(0, 3 * Time.deltaTime);
            }
        }
    }
}
