/*
 * Using the item upgrades the selected house to houseTier; one unit is taken from the held slot
 * only when Upgrade reports success.
 */
using UnityEngine;
using ZeroFormatter;
using QFSW.QC;

namespace Wish
{
    public class HouseUpgrade : Selectable<PlayerHouse>
    {
        [SerializeField]
        private int houseTier = 2;
        public override void UseDown1()
        {
            if(_currentDecoration && _currentDecoration.Upgrade(houseTier))
            {
                Player.Instance.Inventory.RemoveItemAt(Player.Instance.ItemIndex, 1);
            }
        }
    }
}
