/*
 * Serializable layout data: a decoration spot with a cell and an id; a lego spanning an inclusive
 * tile rectangle with a weight, a cliff object and entrances; and each entrance's direction,
 * offset, width and hidden link back to its lego.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    public class DecorationSpot
    {
        public Vector3Int position;
        public int id;
    }
    
    [System.Serializable]
    public class MineLego
    {
        public Vector2Int tileStart;
        public Vector2Int tileEnd;
        /// <summary>
        /// Inclusive at both ends: tileStart (2,3) to tileEnd (5,3) gives (4,1).
        /// </summary>
        public Vector2Int size { get { return tileEnd - tileStart + Vector2Int.one; } }
        public List<Entrance> entrances = new List<Entrance>();
        public float weight = 1;

        public GameObject clifs;
    }

    [System.Serializable]
    public class Entrance
    {
        public Direction direction;
        public int offset;
        public int width = 3;

        [HideInInspector]
        public MineLego mineLego;
    }
}
