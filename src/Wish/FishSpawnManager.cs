/*
 * Spawns fish at the scene's FishSpawner objects and tracks live fish by spawner ID. Start builds
 * a name-to-prefab table and, when a NetworkManager exists, subscribes RegisterFish to AI
 * initialization so that networked fish are recorded. Initialize runs on each scene load: it
 * assigns spawner IDs, reattaches fish that are still alive, and restarts SpawnRoutine.
 * SpawnRoutine loops forever, recounting the fish in the active scene and visiting spawners in
 * shuffled order with a chance that shrinks as the count grows. SpawnFish instantiates locally or
 * over the network depending on GameManager.Multiplayer, and the static CanSpawnFish pauses all
 * spawning.
 */
namespace Wish {
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using BeardedManStudios.Forge.Networking;
    using BeardedManStudios.Forge.Networking.Unity;
    using BeardedManStudios.Forge.Networking.Generated;
    using QFSW.QC;
    using UnityEngine;
    using UnityEngine.Events;

    public class FishSpawnManager : MonoBehaviour, IInitializeOnSceneLoad {
        /// <summary>
        /// This base chance applies per spawner visit and is divided by 2·numFish+1: with 0 fish it
        /// is 0.035, and with 2 fish it is 0.007.
        /// </summary>
        private const float fishSpawnChance = 0.035f;

        [SerializeField] private List<Fish> _fish;
        private Dictionary<string, Fish> _fishDictionary = new Dictionary<string, Fish>();
        
        public static bool CanSpawnFish = true;
        
        private FishSpawner[] _fishSpawners;

        /// <summary>
        /// Keyed by spawner ID. Fish survive scene loads through DontDestroyOnLoad, so this map is
        /// how Initialize reconnects spawners to their fish.
        /// </summary>
        private Dictionary<int, Fish> currentFishDictionary = new Dictionary<int, Fish>();

        /// <summary>
        /// The limit counts only fish whose Scene is the active scene.
        /// </summary>
        private int spawnLimit = 5;
        private int numFish;

        private Coroutine _spawnRoutine;

        private void Start() {
            foreach (Fish fish in _fish) {
                // Keyed by prefab name, with a duplicate name overwriting the earlier entry. A
                // spawner name missing from this table makes the spawn methods return null.
                _fishDictionary[fish.name] = fish;
            }
            if(!NetworkManager.Instance) return;
            AI.onAIInitialized += RegisterFish;
        }

        public void RegisterFish(ushort id, AI ai) {
            if (ai is Fish fish) {
                // A second registration for an ID that already holds a live fish destroys the
                // newcomer.
                if (currentFishDictionary.TryGetValue(id, out Fish existingFish) && existingFish != null) {
                    Destroy(fish.gameObject);
                    return;
                }

                currentFishDictionary[id] = fish;
                fish.SetHomePosition();
            }
        }

        public void Initialize() {
            // The previous loop is stopped first so only one SpawnRoutine runs at a time.
            if (_spawnRoutine != null) StopCoroutine(_spawnRoutine);
            _fishSpawners = FindObjectsOfType<FishSpawner>();
            for (int i = 0; i < _fishSpawners.Length; i++) {
                FishSpawner spawner = _fishSpawners[i];
                // ID = index + sceneIndex × 100: spawner 3 in scene 2 gets 203. IDs stay distinct
                // between scenes only while a scene has fewer than 100 spawners.
                spawner.ID = (ushort)(i + ScenePortalManager.ActiveSceneIndex * 100);

                if (currentFishDictionary.TryGetValue(spawner.ID, out Fish fish)) {
                    spawner.CurrentFish = fish;
                }
            }

            _spawnRoutine = StartCoroutine(SpawnRoutine());
        }

        public int Order => 1;

        public Fish SpawnFish(string fishName, Vector3 position, ushort spawnerID) {
            if (!GameManager.Multiplayer)
                return SpawnFishLocal(fishName, position, spawnerID);

            return SpawnFishOnServer(fishName, position, spawnerID);
        }

        public Fish SpawnFishLocal(string fishName, Vector3 position, ushort spawnerID) {
            if (PlaySettingsManager.PlaySettings.spawnFish && _fishDictionary.TryGetValue(fishName, out Fish fish)) {
                Fish newFish = Instantiate(fish, position, Quaternion.identity);
                newFish.Scene = ScenePortalManager.ActiveSceneName;
                // The local path records the fish at once. The server path below does not write
                // this map; its entries come from RegisterFish.
                currentFishDictionary[spawnerID] = newFish;
                newFish.SetID(spawnerID);
                DontDestroyOnLoad(newFish.gameObject);
                return newFish;
            }

            return null;
        }

        public Fish SpawnFishOnServer(string fishName, Vector3 position, ushort spawnerID) {
            if (PlaySettingsManager.PlaySettings.spawnFish && _fishDictionary.TryGetValue(fishName, out Fish fish)) {
                // The network spawn identifies the prefab by its index in _fish, not by name, and
                // the ID is applied only once networkStarted fires.
                FishBehavior newFishObj = NetworkManager.Instance.InstantiateFish(_fish.IndexOf(fish), position);
                
                Fish newFish = newFishObj.GetComponent<Fish>();
                newFishObj.networkStarted += delegate {
                    newFish.SetID(spawnerID);
                };
                newFish.Scene = ScenePortalManager.ActiveSceneName;
                
                DontDestroyOnLoad(newFish.gameObject);
                return newFish;
            }

            return null;
        }

        private IEnumerator SpawnRoutine() {
            while (true) {
                // Counts are rebuilt at the start of each pass, and numFish also rises with each
                // spawn, so the chance drops within a pass.
                ResetCurrentFishDictionary();

                if (_fishSpawners.Length > 0 && numFish < spawnLimit) {
                    List<int> shuffledIndices = Enumerable.ToList(Enumerable.Range(0, _fishSpawners.Length));
                    shuffledIndices.Shuffle();

                    foreach (int i in shuffledIndices) {
                        if (i >= 0 && i < _fishSpawners.Length) {
                            FishSpawner spawner = _fishSpawners[i];
                            if (spawner == null) continue;

                            if (CanSpawnFish && spawner.CurrentFish == null) {
                                // A spawner is skipped if the map already holds a live fish for
                                // its ID, even when its CurrentFish field is null.
                                if (!currentFishDictionary.TryGetValue(spawner.ID, out Fish fish) || fish == null) {
                                    if (Random.value < fishSpawnChance / (numFish * 2f + 1f)) {
                                        Fish newFish = SpawnFish(spawner.GetFish(), spawner.transform.position, spawner.ID);
                                        if (newFish) {
                                            spawner.CurrentFish = newFish;
                                            numFish++;
                                        }
                                    }
                                }
                            }
                        }

                        // Each visited spawner waits 0.25 s, so a pass over N spawners takes about
                        // 0.25·(N+1) seconds.
                        yield return new WaitForSeconds(0.25f);
                    }
                }

                yield return new WaitForSeconds(0.25f);
            }
        }

        private void ResetCurrentFishDictionary() {
            numFish = 0;
            // Keys are copied first because removing entries while enumerating Keys would throw.
            foreach (int key in currentFishDictionary.Keys.ToList()) {
                if (currentFishDictionary.TryGetValue(key, out Fish fish)) {
                    // If the fish is null, remove it from the dictionary
                    if (fish == null) {
                        currentFishDictionary.Remove(key);
                    }
                    else if (fish.Scene.Equals(ScenePortalManager.ActiveSceneName)) {
                        numFish++;
                    }
                }
            }
        }
    }
}
