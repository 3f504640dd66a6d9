/*
 * MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Wish
{
    public class WallpaperPlaceable : MonoBehaviour
    {
        
    }
}
