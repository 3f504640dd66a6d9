/*
 * Component holding a body part name, an index and a 2D offset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class AnimationIndex : MonoBehaviour
    {
        public string bodyPart;
        public int index;
        public Vector2 offset;

    }
}
