/*
 * A Unity component holding one serialized Food reference, with no behavior.
 */
using UnityEngine;

namespace Wish
{
    public class Example : MonoBehaviour
    {
        public Food food;
    }
}
