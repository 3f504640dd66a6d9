/*
 * Item asset for animals: GetItem and GenerateItem each return a new AnimalItem built from this
 * asset's id.
 */
using System;
using UnityEngine;

namespace Wish {
    [Serializable]
    [CreateAssetMenu(fileName = "Animal", menuName = "Items/Animal", order = 5)]
    public class AnimalData : ItemData 
    {
        public override Item GetItem()
        {
            return new AnimalItem(id);
        }
        public override Item GenerateItem()
        {
            return new AnimalItem(id);
        }
    }
}
