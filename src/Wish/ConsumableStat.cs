/*
 * Consuming the item adds a random permanent bonus to one stat in the saved character data, then
 * removes one unit from the slot. Mana tomes can also enlarge the roll and restore mana, depending
 * on profession nodes.
 */
using System;
using UnityEngine;
using ZeroFormatter;

using QFSW.QC;

namespace Wish
{
    public class ConsumableStat : UseItem
    {
        [SerializeField]
        protected ItemData itemData;

        [SerializeField]
        protected StatType stat;

        [SerializeField]
        protected Vector2Int statRange = new Vector2Int(1, 3);

        public override bool HasConsume => true;
        [SerializeField]
        protected bool isManaTome = false;
        public override void Consume(int slot)
        {
            // statRange holds integers, so the int overload of Random.Range runs and excludes the
            // maximum: the default (1, 3) rolls only 1 or 2.
            float rand = UnityEngine.Random.Range(statRange.x, statRange.y);
            if(isManaTome)
            {
                if(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging3a", true))
                {
                    rand *= 1.5f;
                }
                if(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging7a", true))
                {
                    Player.Instance.AddMana(Player.Instance.GetStat(StatType.Mana) * 0.35f);
                }
            }
            // The cast truncates, so a boosted roll of 1 × 1.5 = 1.5 adds only 1, while 2 × 1.5
            // adds 3.
            SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.AddStatBonus(this.stat, (int)rand);
            Player.Instance.Inventory.RemoveItem(itemData.id, amount: 1, slot: slot);
        }
    }
}
