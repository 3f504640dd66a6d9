/*
 * Spawns a group's enemies only when all its spawners are empty, after a delay. Once every spawner
 * is empty, ReadyToSpawn starts a spawnTime timer and answers false until it fires. SpawnGroup
 * clears the timer, so the next check starts a new cycle.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish {
    public class EnemySpawnGroup : MonoBehaviour {
        public List<EnemySpawner> spawners;

        public float spawnTime = 8f;

        private bool readyForSpawn = true;
        private Tween spawnTween;

        public bool ReadyToSpawn(bool firstSpawn) {
            // While a timer exists, the flag is the answer, even if an enemy has appeared in the
            // meantime.
            if (spawnTween != null) return readyForSpawn;
            foreach (EnemySpawner spawner in spawners) {
                if (SpawnerHasEnemy(spawner)) return false;
            }

            if (firstSpawn) return true;
            
            spawnTween = DOVirtual.DelayedCall(spawnTime, () => {
                readyForSpawn = true;
            }, false);
            readyForSpawn = false;

            return readyForSpawn;
        }

        private bool SpawnerHasEnemy(EnemySpawner spawner) {
            // Checks both the cached reference and the manager's dictionary, since either may hold
            // a live enemy.
            return (spawner.CurrentEnemy != null ||
                    EnemyManager.Instance.currentEnemyDictionary.TryGetValue(spawner.ID, out EnemyAI enemy)
                    && enemy != null);
        }

        public void SpawnGroup() {
            readyForSpawn = false;
            spawnTween = null;
            foreach (EnemySpawner spawner in spawners) {
                if (SpawnerHasEnemy(spawner) || !spawner)
                    continue;
                EnemyAI enemy = EnemyManager.Instance.SpawnEnemy(spawner.enemy, spawner.transform.position, spawner.ID);
                spawner.CurrentEnemy = enemy;
            }
        }

        [Button]
        private void GetEnemies() {
            spawners = GetComponentsInChildren<EnemySpawner>().ToList();
        }
    }
}
