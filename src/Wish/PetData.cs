/*
 * Pet item definition; GetItem and GenerateItem both return a new PetItem built from the asset id.
 */
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "Pet", menuName = "Items/Pet", order = 6)]
    public class PetData : ItemData
    {
        public override Item GetItem()
        {
            return new PetItem(id);
        }

        public override Item GenerateItem()
        {
            return new PetItem(id);
        }
        
    }
}
