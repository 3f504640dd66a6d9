/*
 * Spawn point naming its enemy. The managers assign its ID and current enemy, and the editor draws
 * an icon named after the enemy.
 */
using UnityEngine;

namespace Wish {
    public class EnemySpawner : MonoBehaviour {
        public string enemy;

        public ushort ID { get; set; }
        public EnemyAI CurrentEnemy { get; set; }

        private void OnDrawGizmos() {
            Gizmos.DrawIcon(transform.position, enemy + ".png");
        }
    }
}
