/*
 * Shows the player's rain particles on scene load exactly when the day cycle reports rain; Order
 * 110 places this among the other scene-load initializers.
 */
using UnityEngine;

namespace Wish
{
    public class PlayerParticles : MonoBehaviour, IInitializeOnSceneLoad
    {
        public ParticleSystem rainParticles;

        public void Initialize()
        {
            rainParticles.gameObject.SetActive(SingletonBehaviour<DayCycle>.Instance.Raining);
        }

        public int Order => 110;
    }
}
