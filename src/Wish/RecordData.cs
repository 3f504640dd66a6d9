/*
 * Item asset for a record, holding the clip that a record player plays.
 */
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "RecordData", menuName = "Items/RecordData", order = 6)]
    public class RecordData : ItemData
    {
        public AudioClip recordMusic;
    }
}
