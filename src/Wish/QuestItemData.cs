/*
 * Item data asset for quest items, with no members of its own.
 */
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "QuestItem", menuName = "Items/QuestItem", order = 50)]
    public class QuestItemData : ItemData
    {
        
    }
}
