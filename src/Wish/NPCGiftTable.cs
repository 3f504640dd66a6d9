/*
 * Asset listing which items an NPC loves, likes, finds good or dislikes. Each tier is paired with
 * a list of response lines, and each header gives that tier's point change: +4, +3, +1 or -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "NPCGiftTable", fileName = "NPCGiftTable", order = 13)]
    public class NPCGiftTable : ScriptableObject
    {
        [Header("Love (+4)")]
        public List<ItemData> love;
        public List<string> loveResponses;
        [Header("Like (+3)")]
        public List<ItemData> like;
        public List<string> likeResponses;
        [Header("Good (+1)")]
        public List<ItemData> good;
        public List<string> goodResponses;
        [Header("Dislike (-1)")]
        public List<ItemData> dislike;
        public List<string> dislikeResponses;
    }
}
