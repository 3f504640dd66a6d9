/*
 * When this slot is pressed, it removes the current item icon and refreshes the inventory. Quest
 * items and items whose data forbids trashing are left alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Wish
{
    public class TrashSlot : MonoBehaviour, IPointerDownHandler
    {
        public Inventory inventory;

        public void OnPointerDown(PointerEventData eventData)
        {
            ItemIcon _ii = Inventory.CurrentItemIcon;
            if (_ii == null)
                return;

            ItemData _data = ItemDatabase.GetItemData(_ii.item);

            // Quest items are rejected before canTrash is read, whatever that flag holds.
            if(_data.category == ItemCategory.Quest)
                return;

            if (!_data.canTrash)
                return;

            _ii.RemoveItemIcon();
            inventory.UpdateInventory();
        }
    }
}
