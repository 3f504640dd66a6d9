/*
 * Pairs an AI state with a callback; FSM stacks these pairs.
 */
using UnityEngine.Events;

namespace Wish
{
    public class AIStateDescription
    {
        public AIState aiState;
        public UnityAction action;
    }
}
