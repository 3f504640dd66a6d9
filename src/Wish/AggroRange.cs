/*
 * Tracks one aggro target at a time from 2D trigger contacts. The first collider carrying an
 * IAggroGenerator component becomes Target and raises OnAggroStart. Later entries are ignored
 * until that same component leaves. Its exit raises OnAggroEnd and then clears Target.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish {

    #region Aggro

    public class AggroRange : MonoBehaviour
    {
        public UnityAction<IAggroGenerator> OnAggroStart;
        public UnityAction<IAggroGenerator> OnAggroEnd;
        
        public IAggroGenerator Target {get; private set;}

        private void OnEnable()
        {
            
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (Target != null) { return; }

            if (collider.GetComponent<IAggroGenerator>() is { } aggroGenerator)
            {
                Target = aggroGenerator;
                OnAggroStart?.Invoke(Target);
            }
                
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            // The reference match stops another generator's exit from ending the current aggro.
            if (Target != null && collider.GetComponent<IAggroGenerator>() == Target)
            {
                OnAggroEnd?.Invoke(Target);
                Target = null;
            }
        }
    }

    #endregion
}
