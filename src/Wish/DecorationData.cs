/*
 * Item data asset for decorations, with no members of its own.
 */
using UnityEngine;

namespace Wish
{
    [CreateAssetMenu(fileName = "Decoration", menuName = "Items/Decoration", order = 2)]
    [System.Serializable]
    public class DecorationData : ItemData {}
}
