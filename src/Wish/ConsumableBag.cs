/*
 * Grants rewards when a bag item is consumed. Each configured drop table rolls one item and a
 * quantity into the player's inventory. For the item with id 18000, two more rolls, each gated on
 * a profession node, can add further items. One unit of the bag is then removed from the slot it
 * was used from.
 */
using System.Collections.Generic;
using UnityEngine;
using ZeroFormatter;

using QFSW.QC;

namespace Wish
{
    public class ConsumableBag : UseItem
    {
        [SerializeField]
        protected List<RandomArray> _drops;

        [SerializeField]
        protected ItemData itemData;

        public override bool HasConsume => true;

        public override void Consume(int slot)
        {
            // Empty tables are skipped, and a roll that returns no item grants nothing, so a table
            // can come up empty.
            foreach (RandomArray drop in _drops)
            {
                if (drop.Length > 0)
                {
                    ItemData itemToGrant = drop.RandomItem(out int quantity);
                    if (itemToGrant != null)
                    {
                        Player.Instance.Inventory.AddItem(itemToGrant.GenerateItem(), quantity);
                    }
                }
            }

            // The two checks below are independent, so both can succeed in one use and add 2000 in
            // total.
            if(itemData.id == 18000)
            {
                if(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging3c", true) && Utilities.Chance(0.12f))
                {
                    Player.Instance.Inventory.AddItem(60000, 1000);
                }
                if(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining4c", true) && Utilities.Chance(0.2f))
                {
                    Player.Instance.Inventory.AddItem(60000, 1000);
                }
            }

            Player.Instance.Inventory.RemoveItem(itemData.id, amount: 1, slot: slot);
        }
    }
}
