/*
 * Invokes inspector-assigned UnityEvents when a Player whose IsOwner is true enters or leaves the
 * 2D trigger. Other colliders and players with IsOwner false are ignored.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class TriggerEnterEvent : MonoBehaviour
    {
        public UnityEvent triggerEnterEvent, triggerExitEvent;
        protected void OnTriggerEnter2D(Collider2D col)
        {
            if (col.GetComponent<Player>() is Player player && player.IsOwner)
            {
                triggerEnterEvent?.Invoke();
            }
        }
        protected void OnTriggerExit2D(Collider2D col)
        {
            if (col.GetComponent<Player>() is Player player && player.IsOwner)
            {
                triggerExitEvent?.Invoke();
            }
        }
    }
}
