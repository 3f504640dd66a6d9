/*
 * An empty Unity component that declares no fields or methods of its own.
 */
using UnityEngine;

namespace Wish
{
    public class PlayerMainMenu : MonoBehaviour
    {
    }
}
