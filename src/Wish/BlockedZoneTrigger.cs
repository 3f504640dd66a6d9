/*
 * Raises playerEntered when a 2D collider carrying the locally owned Player enters the trigger,
 * and ignores other players and objects.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class BlockedZoneTrigger : MonoBehaviour
    {
        public UnityEvent playerEntered;
        
        private void OnTriggerEnter2D(Collider2D collider)
        {
            Player player = collider.GetComponent<Player>();
            if (player && player.IsOwner)
            {
                playerEntered?.Invoke();
            }
        }
    }
}
