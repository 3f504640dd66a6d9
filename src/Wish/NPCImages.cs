/*
 * An empty component that derives from Odin's SerializedMonoBehaviour.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish {
    public class NPCImages : SerializedMonoBehaviour
    {
        
    }
}
