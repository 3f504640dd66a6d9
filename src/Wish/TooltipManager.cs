/*
 * MonoBehaviour with no fields or methods of its own.
 */
using TMPro;
using UnityEngine;

namespace Wish
{
    public class TooltipManager : MonoBehaviour
    {
        
    }
}
