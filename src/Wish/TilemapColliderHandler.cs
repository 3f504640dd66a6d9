/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Wish
{
    public class TilemapColliderHandler : MonoBehaviour
    {
    }
}
