/*
 * Makes the well a water source for the watering can. While it is hovered within 3 units of the
 * player with the inventory closed, it shows the use cursor and sets WateringCan.OverWaterSource.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace Wish
{
    public class Well : Decoration
    {
        protected virtual void OnMouseOver()
        {
            if ((Player.Instance.transform.position - transform.position).magnitude < 3f && !UIHandler.InventoryOpen)
            {
                MouseVisualManager.Instance.SetUse();
                WateringCan.OverWaterSource = true;
            }
            else
            {
                MouseVisualManager.Instance.SetDefault();
                WateringCan.OverWaterSource = false;
            }
        }

        protected virtual void OnMouseExit() 
        {
            // Leaving the well or disabling it clears the flag and restores the default cursor, so
            // neither stays set.
            WateringCan.OverWaterSource = false;
            MouseVisualManager.Instance.SetDefault();
        }

        /// <summary>
        /// In case the object is destroyed while the mouse is over it
        /// </summary>
        protected void OnDisable()
        {
            WateringCan.OverWaterSource = false;
            MouseVisualManager.Instance.SetDefault();
        }
    }
}
