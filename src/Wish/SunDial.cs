/*
 * Each frame, every entry's visual is shown only when its hour equals the current DayCycle hour;
 * entries that share an hour show together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class SunDial : MonoBehaviour
    {
        public List<SunDialTime> sunDialTimes;

        private void Update()
        {
            foreach (SunDialTime sunDialTime in sunDialTimes)
            {
                sunDialTime.visual.SetActive(DayCycle.Instance.Time.Hour == sunDialTime.hour);
            }
        }
    }
    
    [System.Serializable]
    public class SunDialTime
    {
        public int hour;
        public GameObject visual;
    }
}
