using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


namespace Wish
{
    public class NPCManager : SingletonBehaviour<NPCManager>
    {
        /// <summary>
        /// These prefabs are the source for both the persistent NPCs and the temporary copies. The
        /// dictionaries are keyed by NPCName, but temporary copies are found by the prefab's object
        /// name.
        /// </summary>
        [SerializeField] private List<NPCAI> _npcPrefabs;

        public Dictionary<string, Sprite> npcImages = new Dictionary<string, Sprite>();
        /// <summary>
        /// Holds one persistent NPC per NPCName, filled by Setup. A prefab whose NPCName repeats
        /// overwrites the earlier entry.
        /// </summary>
        public Dictionary<string, NPCAI> _npcs = new Dictionary<string, NPCAI>();

        /// <summary>
        /// Temporary copies, keyed by the name passed to InstantiateTemporaryNPC. While an entry
        /// exists, FixedUpdate hides the real NPC of that name.
        /// </summary>
        private Dictionary<string, NPCAI> _tempnpcs = new Dictionary<string, NPCAI>();

        /// <summary>
        /// Keyed by the saved position data. Lookups and deletes by animal or by ID scan every
        /// entry.
        /// </summary>
        public Dictionary<AnimalPositionData, Animal> animals = new Dictionary<AnimalPositionData, Animal>();
        public Dictionary<PetPositionData, Pet> pets = new Dictionary<PetPositionData, Pet>();

        /// <summary>
        /// Raised by the delete methods only when fromLocal is true. With false, the object and its
        /// save entry are removed without any event.
        /// </summary>
        public static UnityAction<AnimalPositionData> onDeleteAnimal;
        public static UnityAction<PetPositionData> onDeletePet;

        /// <summary>
        /// Set only at the end of Setup. FixedUpdate does nothing until then.
        /// </summary>
        private bool initialized = false;

        private void Awake()
        {
            foreach (NPCAI npc in _npcPrefabs)
            {
                // Images come straight from the prefabs, so npcImages is usable before Setup has
                // made any NPC.
                npcImages[npc.NPCName] = npc.NPCImage;
            }

            if (Player.Instance)
            {
                Setup();
            }
            else
            {
                // Setup removes itself from this event, so one player initialization runs it once.
                Player.OnPlayerInitializedAsOwner += Setup;
            }

        }

        private void Setup()
        {
            Player.OnPlayerInitializedAsOwner -= Setup;

            _npcs.Clear();

            foreach (NPCAI npcPrefab in _npcPrefabs)
            {
                NPCAI npc = Instantiate(npcPrefab, Vector3.zero, Quaternion.identity);
                _npcs[npc.NPCName] = npc;
                npc.InstantiatedNPC = true;
                // The NPCs survive scene loads. Their visibility is switched in FixedUpdate rather
                // than by scene membership.
                DontDestroyOnLoad(npc.gameObject);
            }

            // Routes, and the DayA/DayB flags they set, are generated before quests and cycles.
            // The same order is used on each new day.
            GenerateNPCPaths();

            // On each hour change, an NPC starts any path whose start time is exactly that hour
            // and minute.
            DayCycle.OnHourChange += CheckForNPCPaths;

            GenerateNPCQuestsAndCycles(false);

            // Each new day sets its DayA/DayB flag, the routes and the day's cycles again.
            DayCycle.OnDayStart += () =>
            {
                GenerateNPCPaths();
                GenerateNPCQuestsAndCycles(true);
            };

            initialized = true;
        }

        private void FixedUpdate()
        {

            // Wait till levels have loaded to finish initializing
            if (SceneManager.sceneCount >= 2 && initialized && !GameManager.ApplicationQuitting)
            {
                // Temporary copies destroyed elsewhere (e.g. by a scene unload) are dropped first.
                foreach (string tempKey in _tempnpcs.Keys.ToList())
                {
                    // Unity's bool conversion is false for a destroyed object, so this catches
                    // copies that were destroyed without calling DestroyTemporaryNPC.
                    if (!_tempnpcs[tempKey])
                    {
                        _tempnpcs.Remove(tempKey);
                    }
                }

                // Check if NPCs should be enabled or disabled
                foreach (string npcn in _npcs.Keys)
                {
                    NPCAI npcai = _npcs[npcn];

                    // A real NPC shows only when its Scene matches and no temporary copy of the
                    // same name exists. For example, if a temporary copy of an NPC is in scene 1,
                    // the real one stays hidden even if its Scene also matches.
                    npcai.Graphics.gameObject.SetActive(npcai.Scene == SceneManager.GetSceneAt(1).name && !_tempnpcs.ContainsKey(npcn));
                }
                foreach (NPCAI npcai in _tempnpcs.Values)
                {
                    npcai.Graphics.gameObject.SetActive(npcai.Scene == SceneManager.GetSceneAt(1).name);
                }

                foreach (Animal animal in animals.Values)
                {
                    if (animal.Scene == SceneManager.GetSceneAt(1).name)
                    {
                        animal.Graphics.gameObject.SetActive(true);
                        // Active follows graphics visibility, so animals outside the current scene
                        // are marked inactive.
                        animal.Active = true;
                    }
                    else
                    {
                        animal.Graphics.gameObject.SetActive(false);
                        animal.Active = false;
                    }
                }

                foreach (Pet pet in pets.Values)
                {
                    if (pet.Scene == SceneManager.GetSceneAt(1).name)
                    {
                        pet.Graphics.gameObject.SetActive(true);
                        pet.Active = true;
                    }
                    else
                    {
                        pet.Graphics.gameObject.SetActive(false);
                        pet.Active = false;
                    }
                }
            }

        }

        #region NPCManagement

        /// <summary>
        /// Walks the NPCs in random order and asks each for a quest until contributedNPCs of them
        /// report success. A false result does not count, so later NPCs get a turn. Days 1–5 allow
        /// 1 quest, days 6–13 allow 2, and later days allow 3. For example, on day 10 with shuffled
        /// order A, B, C, D: A returns false, B and C return true, so D only gets a cycle. Every
        /// NPC then rebuilds its dialogue tree.
        /// </summary>
        public void GenerateNPCQuestsAndCycles(bool fromNewDay)
        {
            List<NPCAI> npcAIs = _npcs.Values.ToList();
            // The shuffled list holds indices into npcAIs, so the dictionary itself is never
            // reordered.
            List<int> npcIndexList = Enumerable.Range(0, _npcs.Values.Count).ToList();
            npcIndexList.Shuffle();

            int contributedNPCs = 3;
            if (DayCycle.Day <= 5)
            {
                contributedNPCs = 1;
            }
            else if (DayCycle.Day <= 13)
            {
                contributedNPCs = 2;
            }

            int count = 0;
            for (int i = 0; i < npcIndexList.Count; i++)
            {
                NPCAI npc = npcAIs[npcIndexList[i]];

                if (count < contributedNPCs)
                {
                    count += npc.GenerateQuestAndCycle(false, fromNewDay) ? 1 : 0;
                }
                else
                {
                    npc.GenerateCycleOnly(fromNewDay);
                }

                npc.GetDialogueTree();
            }
        }

        /// <summary>
        /// Even days set DayA and clear DayB, odd days the reverse. Each NPC then generates a
        /// route, and each is placed on the path matching the current time.
        /// </summary>
        public void GenerateNPCPaths()
        {
            if (DayCycle.Day % 2 == 0)
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("DayA", true, true);
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("DayB", false, true);
            }
            else
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("DayA", false, true);
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("DayB", true, true);
            }

            foreach (NPCAI npc in _npcs.Values)
            {
                npc.GeneratePath();
            }

            // The time is turned into a fractional hour. For example, 14:30 gives 14 + 30/60 =
            // 14.5.
            CheckForStartingNPCPaths(SingletonBehaviour<DayCycle>.Instance.Time.Hour + SingletonBehaviour<DayCycle>.Instance.Time.Minute/60.0f);
        }

        public NPCAI InstantiateTemporaryNPC(string npcName)
        {
            // Uses the origin position and the current scene at index 1, and keeps the copy across
            // scene loads.
            return InstantiateTemporaryNPC(npcName, Vector3.zero, "", true);
        }

        /// <summary>
        /// Reuses an existing copy by moving it; otherwise it instantiates the prefab whose object
        /// name equals npcName. LINQ's First throws if none matches. Either way, the copy's state
        /// is reset on every call.
        /// </summary>
        public NPCAI InstantiateTemporaryNPC(string npcName, Vector3 position, string scene = "", bool dontDestroyOnLoad = true)
        {
            NPCAI npc;
            // The null check skips an entry whose object was destroyed, so a new copy replaces it.
            if (_tempnpcs.TryGetValue(npcName, out npc) && npc != null)
            {
                npc.transform.position = position;
            }
            else
            {
                npc = Instantiate(_npcPrefabs.First(npcai => npcai.name.Equals(npcName)), position,
                    Quaternion.identity);

                _tempnpcs[npcName] = npc;

                if (dontDestroyOnLoad)
                {
                    DontDestroyOnLoad(npc.gameObject);
                }
            }

            // An empty or whitespace scene means the current scene at index 1.
            npc.Scene = scene.IsNullOrWhitespace() ? SceneManager.GetSceneAt(1).name : scene;
            npc.SetOneLinersOnly();

            npc.FacingDirection = Direction.South;

            npc.watchingPlayer = false;

            npc.canInteract = true;

            npc.temporary = true;

            // With CanTurnInQuests false, GetRealNPCForQuest skips this copy and returns the real
            // NPC.
            npc.CanTurnInQuests = false;
            npc.QuestNotReadyToTurnIn();

            return npc;

        }

        /// <summary>
        /// Removes and destroys every temporary entry holding this object, then resets the quest
        /// state on whatever GetRealNPCForQuest returns for the name.
        /// </summary>
        public void DestroyTemporaryNPC(NPCAI npc)
        {
            if (!npc)
            {
                return;
            }

            // The name is read before the object is destroyed in the loop.
            string npcName = npc.NPCName;

            foreach (KeyValuePair<string, NPCAI> tempnpc in _tempnpcs.ToList())
            {
                if (tempnpc.Value == npc)
                {
                    _tempnpcs.Remove(tempnpc.Key);
                    Destroy(npc.gameObject);
                }
            }

            GetRealNPCForQuest(npcName).QuestNotReadyToTurnIn();
        }

        /// <summary>
        /// Unlike the NPCAI overload, this does not reset the quest state on the real NPC.
        /// </summary>
        public void DestroyTemporaryNPC(string npcName)
        {
            if (_tempnpcs.TryGetValue(npcName, out var npc))
            {
                _tempnpcs.Remove(npcName);
                Destroy(npc.gameObject);
            }
        }

        /// <summary>
        /// Prefers a live temporary copy. A destroyed copy's entry is pruned and the lookup falls
        /// through to the real NPC. Returns null if neither exists.
        /// </summary>
        public NPCAI GetNPC(string npcName)
        {
            if (_tempnpcs.TryGetValue(npcName, out var npc))
            {
                if (npc != null)
                {
                    return npc;
                }

                _tempnpcs.Remove(npcName);
            }

            if (!_npcs.TryGetValue(npcName, out NPCAI realNPC))
            {
                return null;
            }

            return realNPC;
        }


        /// <summary>
        /// Ignores temporary copies, even when one is what the player currently sees.
        /// </summary>
        public NPCAI GetRealNPC(string npcName)
        {
            if (!_npcs.TryGetValue(npcName, out NPCAI realNPC))
            {
                return null;
            }

            return realNPC;
        }

        /// <summary>
        /// A temporary copy wins only when it can turn in quests. Copies made by
        /// InstantiateTemporaryNPC start with that off.
        /// </summary>
        public NPCAI GetRealNPCForQuest(string npcName)
        {
            if (_tempnpcs.TryGetValue(npcName, out var tempNPC) && tempNPC.CanTurnInQuests)
            {
                return tempNPC;
            }


            if (!_npcs.TryGetValue(npcName, out NPCAI realNPC))
            {
                return null;
            }

            return realNPC;
        }

        #endregion

        #region Animal Management

        /// <summary>
        /// The animal persists across loads. Its Scene name comes from the scene dictionary,
        /// indexed by the position data's scene value. Dictionary.Add throws if this position data
        /// is already registered.
        /// </summary>
        public void RegisterAnimal(AnimalPositionData animalPositionData, Animal animal)
        {
            DontDestroyOnLoad(animal.gameObject);

            animal.Scene = SceneSettingsManager.Instance.sceneDictionary[(int)animalPositionData.scene].sceneName;

            animals.Add(animalPositionData, animal);

        }

        // Call to delete the animal's object in the world.
        // Also deletes the data from the player's save file.
        public void DeleteAnimal(Animal animal, bool fromLocal = true)
        {
            Debug.Log("Delete");
            // Iterates over a copy so entries can be removed inside the loop. Every entry whose
            // value is this animal is removed.
            foreach (KeyValuePair<AnimalPositionData, Animal> a in animals.ToList())
            {
                if (a.Value == animal)
                {
                    animals.Remove(a.Key);
                    Destroy(a.Value.gameObject);

                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.animals.Remove(a.Key);

                    if (fromLocal)
                    {
                        Debug.Log("Delete event");
                        onDeleteAnimal?.Invoke(a.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on the key's uniqueID and removes every matching entry.
        /// </summary>
        public void DeleteAnimal(int uniquePetID, bool fromLocal = true)
        {
            foreach (KeyValuePair<AnimalPositionData, Animal> a in animals.ToList())
            {
                if (a.Key.uniqueID == uniquePetID)
                {
                    animals.Remove(a.Key);
                    Destroy(a.Value.gameObject);

                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.animals.Remove(a.Key);

                    if (fromLocal)
                    {
                        onDeleteAnimal?.Invoke(a.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Raises no delete event and clears the whole animal list in the world save, including
        /// entries never registered here.
        /// </summary>
        public void DeleteAnimals()
        {
            foreach (KeyValuePair<AnimalPositionData, Animal> a in animals.ToList())
            {
                Destroy(a.Value.gameObject);
                animals.Remove(a.Key);
            }

            SingletonBehaviour<GameSave>.Instance.CurrentWorld.animals.Clear();

        }

        #endregion



        #region Pet Management

        public void RegisterPet(PetPositionData petPositionData, Pet pet)
        {
            DontDestroyOnLoad(pet.gameObject);

            // Same scene lookup as RegisterAnimal. A duplicate key makes Add throw.
            pet.Scene = SceneSettingsManager.Instance.sceneDictionary[(int)petPositionData.scene].sceneName;

            pets.Add(petPositionData, pet);
        }

        /// <summary>
        /// Returns the first pet whose key has this uniqueID, or null.
        /// </summary>
        public Pet GetPet(int uniquePetID)
        {

            foreach (KeyValuePair<PetPositionData, Pet> pet in pets.ToList())
            {
                if (pet.Key.uniqueID == uniquePetID)
                {
                    return pet.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first animal whose key has this uniqueID, or null.
        /// </summary>
        public Animal GetAnimal(int uniquePetID)
        {

            foreach (KeyValuePair<AnimalPositionData, Animal> a in animals.ToList())
            {
                if (a.Key.uniqueID == uniquePetID)
                {
                    return a.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes, destroys and unsaves the pet exactly as DeletePet(Pet, bool) does, and raises
        /// onDeletePet when fromLocal is true.
        /// </summary>
        public void GetPet(Pet pet, bool fromLocal = true)
        {
            foreach (KeyValuePair<PetPositionData, Pet> p in pets.ToList())
            {
                if (p.Value == pet)
                {
                    pets.Remove(p.Key);
                    Destroy(p.Value.gameObject);

                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.pets.Remove(p.Key);

                    if (fromLocal)
                    {
                        onDeletePet?.Invoke(p.Key);
                    }
                }
            }
        }

        public void DeletePet(Pet pet, bool fromLocal = true)
        {
            foreach (KeyValuePair<PetPositionData, Pet> p in pets.ToList())
            {
                if (p.Value == pet)
                {
                    pets.Remove(p.Key);
                    Destroy(p.Value.gameObject);

                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.pets.Remove(p.Key);

                    if (fromLocal)
                    {
                        onDeletePet?.Invoke(p.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on the key's uniqueID. Every match is destroyed and removed from the save.
        /// </summary>
        public void DeletePet(int uniquePetID, bool fromLocal = true)
        {
            foreach (KeyValuePair<PetPositionData, Pet> p in pets.ToList())
            {
                if (p.Key.uniqueID == uniquePetID)
                {
                    pets.Remove(p.Key);
                    Destroy(p.Value.gameObject);

                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.pets.Remove(p.Key);

                    if (fromLocal)
                    {
                        onDeletePet?.Invoke(p.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Raises no delete event and clears the whole pet list in the world save.
        /// </summary>
        public void DeletePets()
        {
            foreach (KeyValuePair<PetPositionData, Pet> a in pets.ToList())
            {
                Destroy(a.Value.gameObject);
                pets.Remove(a.Key);
            }

            SingletonBehaviour<GameSave>.Instance.CurrentWorld.pets.Clear();
        }

        #endregion

        #region NPCPathing
        // Finds the currently playing path and sets it
        public void CheckForStartingNPCPaths(float hour)
        {
            foreach (NPCAI npc in _npcs.Values)
            {
                // NPCs without a path asset, or with an empty path list, are left alone.
                if (npc.NPCPath && npc.NPCPath.paths != null && npc.NPCPath.paths.Count > 0)
                {
                    NPCPathDescription pathDescription = npc.NPCPath.paths[0]; // Just default to first path
                    // Keeps the last path in list order whose start hour is at or before the given
                    // hour. With paths at 6, 9 and 13 and hour 10.5, it picks 9 and passes (10.5 −
                    // 9) × 60 = 90. If every path starts later, the first path is kept and the
                    // offset is negative.
                    foreach (NPCPathDescription path in npc.NPCPath.paths)
                    {
                        if (path.hour <= hour)
                        {
                            pathDescription = path;
                        }
                    }


                    SetNPCPath(npc, pathDescription,(hour-pathDescription.hour) * 60.0f);
                }
            }
        }

        /// <summary>
        /// Runs on each hour-change event and starts only the path whose start time equals this
        /// hour and minute. Running paths are not re-checked.
        /// </summary>
        private void CheckForNPCPaths(int hour, int minute)
        {
            foreach (NPCAI npc in _npcs.Values)
            {
                if (npc.NPCPath)
                {
                    NPCPathDescription pathDescription = null;

                    // Find the exact hour
                    foreach (NPCPathDescription path in npc.NPCPath.paths)
                    {
                        int hourSubtraction = (int)path.hour;
                        // A start hour of 8.5 splits into hour 8 and minute 30. That matches hour
                        // 8, minute 30 within 0.025 minutes, and gives an offset of 0.
                        float minuteSubtraction = (path.hour - hourSubtraction) * 60.0f;
                        if (Mathf.Approximately(hourSubtraction, hour) && Mathf.Abs(minuteSubtraction - minute) < 0.025f)
                        {
                            pathDescription = path;
                        }
                    }

                    if (pathDescription != null)
                    {
                        SetNPCPath(npc, pathDescription, (((float)hour + ((float)minute / 60.0f)) - pathDescription.hour) * 60.0f);
                    }
                }
            }
        }

        /// <summary>
        /// If the NPC is talking and not already pathing, the path is deferred until talking ends.
        /// Otherwise it starts at once. Either way, the NPC faces the path's end direction on
        /// arrival.
        /// </summary>
        private void SetNPCPath(NPCAI npc, NPCPathDescription path, float secondsIntoPath = 0.0f)
        {
            if (!npc || path.path.Count <= 0)
            {
                return;
            }

            if (npc._talking && npc.AIState != AIState.Pathing)
            {

                // This replaces any earlier deferred action, so only the latest path runs. The
                // offset stays as computed here. The NPC is snapped to the first point before
                // pathing.
                npc.onEndTalking = () =>
                {
                    npc.transform.position = path.path[0].location;
                    npc.SetFullPath(path.path, () => {npc.FacingDirection = path.endFacingDirection; }, secondsIntoPath);
                };

            }
            else
            {
                npc.SetFullPath(path.path, () => {npc.FacingDirection = path.endFacingDirection; }, secondsIntoPath);
            }
        }

        #endregion

        #region RandomStories

        private void UpdateTravelingMerchants()
        {

        }

        #endregion

        #region Animals/Pets

        /// <summary>
        /// Applies one night of change to registered animals first, then to saved animals that are
        /// not keys of registered ones. Relationship drops by (1 − hunger/5) × 2, clamped to 0–10:
        /// hunger 5 costs 0, hunger 3 costs 0.8, hunger 0 costs 2. Hunger then falls by 1, down to
        /// 0, and droppedItem is cleared.
        /// </summary>
        public void UpdateAnimalsOvernight()
        {
            // Marks the position data already handled, so the save-list loop skips keys the
            // dictionary loop updated.
            HashSet<AnimalPositionData> animalPositionDatas = new HashSet<AnimalPositionData>();
            foreach (KeyValuePair<AnimalPositionData, Animal> animalp in animals)
            {
                if (!animalPositionDatas.Contains(animalp.Key))
                {
                    animalp.Value.animalItem.animalData.relationship = Mathf.Clamp(animalp.Value.animalItem.animalData.relationship - (1.0f - animalp.Value.animalItem.animalData.hunger / 5.0f) * 2.0f, 0, 10);
                    animalp.Value.animalItem.animalData.hunger = (byte)Mathf.Clamp(animalp.Value.animalItem.animalData.hunger - 1, 0, 5);

                    animalp.Value.animalItem.animalData.droppedItem = false;

                    // Refreshes the animal's canvas after its data has changed.
                    animalp.Value.SetupAnimalCanvas();

                    animalPositionDatas.Add(animalp.Key);
                }
            }

            foreach (AnimalPositionData a in SingletonBehaviour<GameSave>.Instance.CurrentWorld.animals)
            {
                if (!animalPositionDatas.Contains(a))
                {
                    a.relationship = Mathf.Clamp(a.relationship - (1.0f - (float)a.hunger / 5.0f) * 2.0f, 0, 10);
                    a.hunger = (byte)Mathf.Clamp(a.hunger - 1, 0, 5);
                    a.droppedItem = false;
                    animalPositionDatas.Add(a);
                }

            }



        }

        #endregion

    }
}
