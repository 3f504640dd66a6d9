/*
 * Monkey enemy whose banana throw is fired by an animation event and handed to ProjectileManager,
 * along with the target's Entity.
 */
using UnityEngine;

namespace Wish
{
    public class Monkey : EnemyAI
    {
        [SerializeField]
        GameObject bananaPrefab;

        [SerializeField]
        float bananaSpeed;

        // called from animation
        public void ThrowBanana()
        {
            SingletonBehaviour<ProjectileManager>.Instance.SpawnBanana(this, _chaseTarget.GetComponent<Entity>());
        }
    }
}
