/*
 * Holds merchant objects and spot transforms and joins scene-load initialization at order 200, but
 * its Initialize does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class TravelingMerchants : MonoBehaviour, IInitializeOnSceneLoad
    {
        [SerializeField] private List<GameObject> travelingMerchants;
        [SerializeField] private List<Transform> spots;

        public void Initialize()
        {
            
        }

        public int Order => 200;
    }
}
