/*
 * A MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Wish
{
    public class Jun : MonoBehaviour
    {
    }
}
