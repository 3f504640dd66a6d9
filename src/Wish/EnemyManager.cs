/*
 * Spawns enemies by spawner name and tracks them by spawner ID in currentEnemyDictionary. After a
 * half-second delay, Initialize numbers every spawner in the scene, reattaches enemies already
 * alive for those IDs and spawns empty groups at once. It then starts a once-per-second loop that
 * purges destroyed entries and spawns groups whose respawn timer has run out. Offline spawns are
 * instantiated locally and online ones through NetworkManager. When a NetworkManager exists,
 * RegisterAI is subscribed to AI.onAIInitialized; it records reported enemies and discards
 * duplicates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Generated;
using BeardedManStudios.Forge.Networking.Unity;
using DG.Tweening;
using UnityEngine;

namespace Wish {
    public class EnemyManager : SingletonBehaviour<EnemyManager>, IInitializeOnSceneLoad {
        public static EnemyManager Instance;

        /// <summary>
        /// Prefab lookup keyed by EnemySpawnerName. A later prefab with the same name replaces an
        /// earlier one.
        /// </summary>
        private Dictionary<string, EnemyAI> enemiesDictionary = new Dictionary<string, EnemyAI>();

        [SerializeField] private List<EnemyAI> enemies;
        /// <summary>
        /// Live enemies by spawner ID. Entries for destroyed enemies stay until
        /// ResetCurrentEnemyDictionary purges them.
        /// </summary>
        [System.NonSerialized] public Dictionary<int, EnemyAI> currentEnemyDictionary = new Dictionary<int, EnemyAI>();
        private EnemySpawnGroup[] _enemySpawners;
        private int spawnLimit;

        private int numEnemies;
        private Coroutine spawnRoutine;

        private void Awake() {
            if (!Instance) Instance = this;
            foreach (EnemyAI enemy in enemies) {
                enemiesDictionary[enemy.EnemySpawnerName] = enemy;
            }

            if (!NetworkManager.Instance) return;
            // Only networked sessions subscribe. Offline, SpawnEnemyLocal fills the dictionary
            // directly.
            AI.onAIInitialized += RegisterAI;
        }

        public void RegisterAI(ushort id, AI ai) {
            if (ai is EnemyAI enemyAI) {
                // A second live enemy for an ID already held is destroyed, so each ID keeps one
                // enemy. An entry whose enemy was destroyed counts as null and is replaced.
                if (currentEnemyDictionary.TryGetValue(id, out EnemyAI enemy) && enemy != null) {
                    Destroy(enemyAI.gameObject);
                    return;
                }

                currentEnemyDictionary[id] = enemyAI;
                enemyAI.SetHomePosition();
            }
        }

        public EnemyAI SpawnEnemy(string fishName, Vector3 position, ushort spawnerID) {
            if (!GameManager.Multiplayer) {
                return SpawnEnemyLocal(fishName, position, spawnerID);
            }

            return SpawnEnemyOnServer(fishName, position, spawnerID);
        }

        public EnemyAI SpawnEnemyLocal(string fishName, Vector3 position, ushort spawnerID) {
            // Returns null when spawning is turned off or the name has no prefab. The enemy is
            // kept across scene loads and tagged with the active scene name, so it is only counted
            // while that scene is active.
            if (!PlaySettingsManager.PlaySettings.spawnEnemies) return null;
            if (enemiesDictionary.TryGetValue(fishName, out EnemyAI foundEnemy)) {
                EnemyAI newEnemy = Instantiate(foundEnemy, position, Quaternion.identity);
                ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.monsterSpawnParticles,
                    position + new Vector3(0f, 0f, -0.3f));
                newEnemy.Scene = ScenePortalManager.ActiveSceneName;
                newEnemy.SetID(spawnerID);
                currentEnemyDictionary[spawnerID] = newEnemy;
                DontDestroyOnLoad(newEnemy.gameObject);
                return newEnemy;
            }

            return null;
        }

        public EnemyAI SpawnEnemyOnServer(string fishName, Vector3 position, ushort spawnerID) {
            if (!PlaySettingsManager.PlaySettings.spawnEnemies) return null;
            if (enemiesDictionary.TryGetValue(fishName, out EnemyAI foundEnemy)) {
                EnemyBehavior monster = NetworkManager.Instance.InstantiateEnemy(
                    enemies.IndexOf(foundEnemy), position);
                EnemyAI newEnemy = monster.GetComponent<EnemyAI>();
                ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.monsterSpawnParticles,
                    position + new Vector3(0f, 0f, -0.3f));
                // The ID is applied only once networking has started for the object, and no
                // dictionary entry is written here.
                monster.networkStarted += delegate(NetworkBehavior sender) { newEnemy.SetID(spawnerID); };
                newEnemy.Scene = ScenePortalManager.ActiveSceneName;
                DontDestroyOnLoad(newEnemy.gameObject);
                return newEnemy;
            }

            return null;
        }

        public void Initialize() {
            DOVirtual.DelayedCall(0.5f, () => {
                // It takes a little while for the NetworkObjects to spawn after loading a scene, so we wait a half second here
                _enemySpawners = FindObjectsOfType<EnemySpawnGroup>();
                for (int i = 0; i < _enemySpawners.Length; i++) {
                    EnemySpawnGroup spawnGroup = _enemySpawners[i];
                    for (int j = 0; j < spawnGroup.spawners.Count; j++) {
                        EnemySpawner spawner = spawnGroup.spawners[j];
                        // IDs combine spawner, group and scene. For example, scene 2, group 1,
                        // spawner 3 gives 3 + 10 + 200 = 213. IDs stay distinct only while a group
                        // holds at most 10 spawners and a scene at most 10 groups.
                        spawner.ID = (ushort) (j + i * 10 + ScenePortalManager.ActiveSceneIndex * 100);
                        if (currentEnemyDictionary.TryGetValue(spawner.ID, out EnemyAI enemy))
                            spawner.CurrentEnemy = enemy;
                    }
                }

                // Stopping the previous loop keeps a single SpawnRoutine running when Initialize
                // is called again.
                if (spawnRoutine != null) StopCoroutine(spawnRoutine);
                ResetCurrentEnemyDictionary();
                foreach (EnemySpawnGroup spawnGroup in _enemySpawners) {
                    // This first pass spawns every group with no live enemy right away, without
                    // waiting for a respawn timer.
                    if (spawnGroup.ReadyToSpawn(true)) {
                        Debug.Log("Ready to spawn");
                        spawnGroup.SpawnGroup();
                    }
                }

                spawnRoutine = StartCoroutine(SpawnRoutine());
            });
        }
        
        public int Order => 1;

        private IEnumerator SpawnRoutine() {
            // With no spawners the loop never starts.
            if (_enemySpawners.Length == 0) yield break;
            while (true) {
                ResetCurrentEnemyDictionary();
                foreach (EnemySpawnGroup spawnGroup in _enemySpawners) {
                    if (spawnGroup.ReadyToSpawn(false)) {
                        spawnGroup.SpawnGroup();
                    }
                }

                yield return new WaitForSeconds(1f);
            }
        }

        private void ResetCurrentEnemyDictionary() {
            // Ridding current enemy dictionary of destroyed objects or those in different scenes
            numEnemies = 0;
            // Keys are copied with ToList because removing from a Dictionary while enumerating it
            // throws. The null test uses Unity's overloaded check, so destroyed enemies are
            // removed. numEnemies ends as the count of live enemies in the active scene.
            foreach (int id in currentEnemyDictionary.Keys.ToList()) {
                if (!currentEnemyDictionary.TryGetValue(id, out EnemyAI enemy)) continue;
                if (enemy == null) {
                    currentEnemyDictionary.Remove(id);
                } else if (enemy.Scene.Equals(ScenePortalManager.ActiveSceneName)) {
                    numEnemies++;
                }
            }
        }
    }
}
