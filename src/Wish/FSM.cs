/*
 * Keeps a stack of AI state entries whose top entry is the current state, along with a timer and a
 * random multiplier tied to that state. Pushing a description and Pop both reset timeInState and
 * reroll randomMultiplier between 0.85 and 1.15. Clear resets only the timer.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish {

    #region State Machine

    public class FSM
    {
        private Stack<AIStateDescription> stack;
        public float timeInState;

        public float randomMultiplier = 1f;

        public FSM()
        {
            stack = new Stack<AIStateDescription>();
            timeInState = 0;
            randomMultiplier = 1f;
        }

        public void Push(AIStateDescription action)
        {
            timeInState = 0f;
            stack.Push(action);
            randomMultiplier = UnityEngine.Random.Range(0.85f, 1.15f);
        }

        /// <summary>
        /// Unlike the other overload, this leaves timeInState and randomMultiplier as they were.
        /// </summary>
        public void Push(AIState state, UnityAction action)
        {
            stack.Push(new AIStateDescription(){aiState = state, action = action});
        }

        public void Pop()
        {
            timeInState = 0f;
            stack.Pop();
            randomMultiplier = UnityEngine.Random.Range(0.85f, 1.15f);
        }

        public AIStateDescription Peek()
        {
            // Returns null on an empty stack instead of throwing the way Stack.Peek does.
            if (stack == null || stack.Count <= 0)
            {
                return null;
            }

            return stack.Peek();
        }

        public void Clear() 
        {
            timeInState = 0;
            stack.Clear();
        }
    }

    #endregion
}
