/*
 * Serializable asset whose empty equip and unequip hooks subclasses override to act on a player.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
    public class ArmorEquipFunction : SerializedScriptableObject
    {
        public virtual void EquipArmor(Player player) { }
        public virtual void UnequipArmor(Player player) { }
    }
}
