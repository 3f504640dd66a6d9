/*
 * Marks the locally owned player as in a jump zone while it overlaps this trigger and passes this
 * object's z position on entry. Leaving clears the flag but not the stored z.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class JumpZone : MonoBehaviour
    {
        protected void OnTriggerEnter2D(Collider2D col)
        {
            Player player = col.GetComponent<Player>();
            if (player && player.IsOwner)
            {
                player.InJumpZone = true;
                player.SetJumpZone(transform.position.z);
            }
        }
        
        protected void OnTriggerExit2D(Collider2D col)
        {
            Player player = col.GetComponent<Player>();
            if (player && player.IsOwner)
            {
                player.InJumpZone = false;
            }
        }
    }
}
