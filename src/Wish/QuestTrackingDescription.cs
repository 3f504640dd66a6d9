/*
 * Holds the text element that displays a tracked quest's name.
 */
using System.Numerics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using QFSW.QC;

namespace Wish
{
    public class QuestTrackingDescription : MonoBehaviour
    {
        public TextMeshProUGUI questName;
    }
}
