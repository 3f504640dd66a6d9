/*
 * Picks one main-music track per in-game week and spawns it when this object starts.
 */
using UnityEngine;
using QFSW.QC;
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace Wish
{
    public class MainMusicVariation : MonoBehaviour
    {
        public List<MainMusic> mainMusics;

        void Start()
        {
            // Seven days make one week index, and the weeks cycle through the list. For example,
            // day 15 with three tracks gives week 2 and index 2. An empty list makes the modulo
            // throw.
            int weekIndex = DayCycle.Day / 7;
            int musicIndex = weekIndex % mainMusics.Count;

            var musicTrack =  Instantiate(mainMusics[musicIndex]);
        }
    }
}
