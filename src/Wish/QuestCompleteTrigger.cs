/*
 * An empty component with no fields or methods.
 */
using UnityEngine;

namespace Wish {
    public class QuestCompleteTrigger : MonoBehaviour {
        
    }
}
