/*
 * When the locally owned player enters this trigger, passes this transform to the player as its
 * jump zone spot.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class JumpSpot : MonoBehaviour
    {
        protected void OnTriggerEnter2D(Collider2D col)
        {
            Player player = col.GetComponent<Player>();
            if (player && player.IsOwner)
            {
                player.SetJumpZoneSpot(transform);
            }
        }
    }
}
