/*
 * An empty MonoBehaviour component with no fields or methods of its own.
 */
using DG.Tweening;
using QFSW.QC;
using QFSW.QC.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.UI;
using PlayerPrefs = Wish.PlayerPrefs;

namespace Wish
{
    public class VaanCloud : MonoBehaviour
    {
        
    }
}
