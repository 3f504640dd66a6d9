/*
 * Keeps one player's character and world state in memory as a GameSaveData, moves it between the
 * running scene and that record, and reads and writes it as ZeroFormatter files under the
 * persistent data folder. Awake loads every save file into Saves and selects the first; LoadGame
 * then pushes the current save's inventory, quests, farm and tile data, decorations, animals and
 * pets into the scene once, while SaveGame pulls the same state back out and calls
 * WriteCharacterToFile. World data is reached through CurrentWorld, which on a non-host
 * multiplayer client is LoadedWorld instead of the save's own world. Progress values are stored as
 * byte arrays keyed by the stable hash of their ID. When no world exists yet, the world-level
 * setters queue their write until ScenePortalManager reports a loaded world, and they raise events
 * so other code can follow the change.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.Events;

using ZeroFormatter;

namespace Wish
{
    /// <summary>
    /// DefaultExecutionOrder(-10000) makes Unity run this Awake before scripts with a higher
    /// execution order, including every script at the default of 0, so saves are loaded and a
    /// current save chosen before their Awake runs.
    /// </summary>
    [DefaultExecutionOrder(-10000)]
    public class GameSave : SingletonBehaviour<GameSave>
    {
        /// progress can be saved sooner than the world takes to load, this just ensures that its saved after
        private Queue<Action> progressOnWorldLoad = new();

        /// <summary>
        /// Save files are named character name plus index suffix plus "." plus this extension, e.g.
        /// Hero2.save; LoadAllCharacters filters on the same extension.
        /// </summary>
        private static string fileExtension = "save";
        /// <summary>
        /// Subfolder of Application.persistentDataPath that holds saves; backups go in its Backups
        /// child, which LoadAllCharacters does not scan.
        /// </summary>
        private static string characterFolder = "Saves";

        /// <summary>
        /// Raised by the matching world setter only when its fromLocal argument is true; passing
        /// false suppresses it.
        /// </summary>
        public static UnityAction<string, float> onSetProgressFloatWorldFromRPC;
        public static UnityAction<string, int> onSetProgressIntWorldFromRPC;
        public static UnityAction<string, bool> onSetProgressBoolWorldFromRPC;
        public static UnityAction<string, string> onSetProgressStringWorldFromRPC;
        /// <summary>
        /// Raised when a float world value is applied to CurrentWorld, either at once or later from
        /// the queue; the int and bool events below follow the same rule.
        /// </summary>
        public static UnityAction<string, float> onSetProgressFloatWorld;
        public static UnityAction<string, int> onSetProgressIntWorld;
        public static UnityAction<string, bool> onSetProgressBoolWorld;
        public static UnityAction<string, string> onSetProgressStringWorld;
        /// <summary>
        /// Raised with the player ID and the signed amount, and only for local calls to AddCoins,
        /// AddOrbs and AddTickets respectively.
        /// </summary>
        public static UnityAction<uint, int> onAddCoins;
        public static UnityAction<uint, int> onAddOrbs;
        public static UnityAction<uint, int> onAddTickets;

        /// <summary>
        /// Guards LoadGame so the scene is filled from the save only once; Awake starts it at
        /// false.
        /// </summary>
        public bool LoadedGame = false;

        /// <summary>
        /// The save that all character reads and writes, and host or single-player world reads and
        /// writes, go through; it stays null when no save files exist until AddNewCharacter assigns
        /// one.
        /// </summary>
        public GameSaveData CurrentSave 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// On a multiplayer client that is not host, world progress, currency and world collections
        /// go to LoadedWorld and never touch CurrentSave.worldData; hosts and single player use the
        /// save's own world.
        /// </summary>
        public WorldData CurrentWorld
        {
            get
            {
                if (GameManager.Multiplayer && !GameManager.Host)
                    return LoadedWorld;
                else
                    return CurrentSave.worldData;
            }
        }
        /// <summary>
        /// Not assigned by this class; while it is null on a client, CurrentWorld is null and the
        /// world setters queue their writes.
        /// </summary>
        public WorldData LoadedWorld { get; set; }

        /// <summary>
        /// Position of the current save in Saves, set by LoadCharacter; it is not the
        /// characterIndex stored inside the file.
        /// </summary>
        public int CharacterIndex
        {
            get; set; 
        }
        /// <summary>
        /// Static shortcut to the current save's character data; it throws NullReferenceException
        /// while CurrentSave is null.
        /// </summary>
        public static CharacterData CurrentCharacter => Instance.CurrentSave.characterData;
        /// <summary>
        /// Filled by LoadAllCharacters in the order Directory.GetFiles returns files, which is not
        /// guaranteed to be sorted, so index 0 is simply the first file returned.
        /// </summary>
        public List<GameSaveData> Saves { get; } = new();

        private void Awake()
        {
            LoadedGame = false;
            // Subscribing before anything loads means world progress queued from here on is
            // applied once a world finishes loading.
            ScenePortalManager.onLoadedWorld += SetProgressOnWorldLoaded;
            Settings.LoadSettings();
            // Must run before LoadCharacter(0), which indexes into the Saves list filled here;
            // with no files, LoadCharacter returns early and CurrentSave stays null.
            LoadAllCharacters();
            LoadCharacter(0);
        }

        /// <summary>
        /// Runs queued world-progress writes in the order they were queued; the loop rechecks
        /// Count, so an action queued while draining also runs in the same pass.
        /// </summary>
        private void SetProgressOnWorldLoaded()
        {
            while (progressOnWorldLoad.Count > 0)
            {
                var next = progressOnWorldLoad.Dequeue();
                // Each action reads CurrentWorld only when it runs, so the write lands in
                // whichever world is current after the load.
                next?.Invoke();
            }
        }

        /// <summary>
        /// Writes a snapshot of CurrentSave to disk. By default it goes to the main file, to the
        /// Backups copy when backup is true, and to a newly numbered main file when newCharacter is
        /// true. The path is persistentDataPath/Saves/[Backups/]name+suffix.save, where the suffix
        /// is empty for characterIndex 0 and is the index otherwise.
        /// </summary>
        public void WriteCharacterToFile(bool backup = false, bool newCharacter = false)
        {
            System.GC.Collect();

            // Both folders are created up front so File.WriteAllBytes below does not fail on a
            // directory that does not exist yet.
            if (!Directory.Exists(Application.persistentDataPath + "/" + characterFolder + "/"))
                Directory.CreateDirectory(Application.persistentDataPath + "/" + characterFolder + "/");

            if (!Directory.Exists(Application.persistentDataPath + "/" + characterFolder + "/Backups/"))
                Directory.CreateDirectory(Application.persistentDataPath + "/" + characterFolder + "/Backups/");

            // Serializing this copy rather than CurrentSave hands the serializer fresh Dictionary
            // and List instances; the values inside them are the same references as in the live
            // save.
            var copyData = CopySaveData(CurrentSave);

            // Index 0 maps to no suffix, so a character named Hero with index 0 is Hero.save and
            // one with index 2 is Hero2.save.
            string charIndex = CurrentSave.characterData.characterIndex == 0 ? "" : CurrentSave.characterData.characterIndex.ToString();
            string path;
            if (backup)
            {
                path = Application.persistentDataPath + "/" + characterFolder + "/Backups/" + CurrentSave.characterData.characterName + charIndex + "." + fileExtension;
                // Strips <, >, = and # from the whole path, name included, so a name such as
                // <Hero> is written as Hero.save; DeleteCharacter applies the same rule so it
                // finds the same file.
                path = Regex.Replace(path, "<|>|=|#", "");
            }
            else
            {
                path = Application.persistentDataPath + "/" + characterFolder + "/" + CurrentSave.characterData.characterName + charIndex + "." + fileExtension;
                path = Regex.Replace(path, "<|>|=|#", "");
            }
            // Probes Hero1, Hero2 and so on until a free name is found. For example, with
            // Hero.save and Hero1.save present, level ends at 2, the file is Hero2.save, and index
            // 2 is stored in both the copy and CurrentSave so later saves reuse that name. Probes
            // after the first use the main folder, and the loop stops at 255, the largest index a
            // byte holds; if Hero255.save exists it is overwritten.
            if (newCharacter)
            {
                // find first valid level
                int level = 0;
                while (File.Exists(path) && level < 255)
                {
                    level++;
                    path = Application.persistentDataPath + "/" + characterFolder + "/" + CurrentSave.characterData.characterName + level + "." + fileExtension;
                    path = Regex.Replace(path, "<|>|=|#", "");
                }
                copyData.characterData.characterIndex = (byte)level;
                CurrentSave.characterData.characterIndex = (byte)level;
            }

            // Serialize
            var bytes = ZeroFormatter.ZeroFormatterSerializer.Serialize(copyData);
            Debug.Log("Write to file " + copyData.characterData.characterIndex);
            // Replaces any existing file at the path in full.
            File.WriteAllBytes(path, bytes);

            System.GC.Collect();
        }

        /// <summary>
        /// Builds a new save whose character and world collections are new containers holding the
        /// same entries. Only the fields listed are carried over, so any other CharacterData field
        /// is left at its default in the written file.
        /// </summary>
        private GameSaveData CopySaveData(GameSaveData oldSave)
        {
            GameSaveData newSave = new();
            var characterData = new CharacterData()
            {
                characterName = oldSave.characterData.characterName,
                male = oldSave.characterData.male,
                position = oldSave.characterData.position,
                sceneID = oldSave.characterData.sceneID,
                race = oldSave.characterData.race,
                styleData = CopyDictionary(oldSave.characterData.styleData),
                progress = CopyDictionary(oldSave.characterData.progress),
                statBonuses = CopyDictionary(oldSave.characterData.statBonuses),
                relationships = CopyDictionary(oldSave.characterData.relationships),
                professions = CopyDictionary(oldSave.characterData.professions),
                foodStats = CopyDictionary(oldSave.characterData.foodStats),
                questData = CopyDictionary(oldSave.characterData.questData),
                items = CopyDictionary(oldSave.characterData.items),
                mail = CopyDictionary(oldSave.characterData.mail),
                pet = oldSave.characterData.pet,
                characterIndex = oldSave.characterData.characterIndex,
            };

            newSave.characterData = characterData;

            var worldData = CopyWorldData(oldSave.worldData);
            newSave.worldData = worldData;

            return newSave;
        }

        /// <summary>
        /// Copies the world by the same rule: scalar fields by value, each collection into a new
        /// container, and null collections turned into empty ones, so the copy has no null
        /// dictionaries or lists.
        /// </summary>
        public WorldData CopyWorldData(WorldData oldSave)
        {
            return new()
            {
                time = oldSave.time,
                day = oldSave.day,
                coins = oldSave.coins,
                orbs = oldSave.orbs,
                tickets = oldSave.tickets,
                tileInfo = CopyDictionary(oldSave.tileInfo),
                farmingInfo = CopyDictionary(oldSave.farmingInfo),
                decorations = CopyDictionary(oldSave.decorations),
                progress = CopyDictionary(oldSave.progress),
                animals = CopyList(oldSave.animals),
                pets = CopyList(oldSave.pets),
                housePortalSpots = CopyDictionary(oldSave.housePortalSpots),
            };
        }

        /// <summary>
        /// Shallow copy: a null source gives an empty dictionary rather than null, and
        /// reference-type values are shared with the source, not cloned.
        /// </summary>
        private Dictionary<T1, T2> CopyDictionary<T1, T2>(IDictionary<T1, T2> source)
        {
            var copy = new Dictionary<T1, T2>();
            if (source != null)
            {
                foreach (var kvp in source)
                {
                    copy[kvp.Key] = kvp.Value;
                }
            }
            return copy;
        }

        /// <summary>
        /// Shallow copy that keeps the source order; a null source gives an empty list.
        /// </summary>
        private List<T> CopyList<T>(IList<T> source)
        {
            var copy = new List<T>();
            if (source != null)
            {
                foreach (var entry in source)
                {
                    copy.Add(entry);
                }
            }
            return copy;
        }

        /// <summary>
        /// Makes Saves[characterNumber] the current save. Index 0 with no saves does nothing and
        /// leaves CurrentSave as it was; any other index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void LoadCharacter(int characterNumber)
        {
            if(characterNumber == 0 && this.Saves.Count <= 0)
            {
                return;
            }
            CurrentSave = Saves[characterNumber];
            CharacterIndex = characterNumber;
        }

        /// <summary>
        /// Deletes the main file for Saves[index] and removes the list entry; the path is rebuilt
        /// with the same naming and character stripping as WriteCharacterToFile. If the file is
        /// absent, the list is left unchanged. Removing an entry shifts later indices down by one,
        /// so CharacterIndex may then refer to a different save.
        /// </summary>
        public void DeleteCharacter(int index)
        {
            // Backups are never deleted here.
            var save = Saves[index];
            string charIndex = save.characterData.characterIndex == 0 ? "" : save.characterData.characterIndex.ToString();
            var path = Application.persistentDataPath + "/" + characterFolder + "/" + save.characterData.characterName + charIndex + "." + fileExtension;
            path = Regex.Replace(path, "<|>|=|#", "");
            if (File.Exists(path))
            {
                File.Delete(path);
                Saves.RemoveAt(index);
            }
        }

        /// <summary>
        /// Appends a save with starting world values and puts one of item 10100 into inventory slot
        /// 1, replacing whatever was there. It then makes the new save current and writes it with
        /// newCharacter set, so it gets an unused file name and index.
        /// </summary>
        public void AddNewCharacter(CharacterData characterData)
        {
            Saves.Add(new GameSaveData()
            {
                worldData = new()
                {
                    coins = 800,
                    day = 0,
                    time = new DateTime(1, 2, 1, 6, 0, 0, DateTimeKind.Utc).ToUniversalTime(),
                    animals = new List<AnimalPositionData>(),
                    pets = new List<PetPositionData>(),
                }
            });
            characterData.Items[1] = new()
            {
                Amount = 1,
                Item = ItemDatabase.GetItemData(10100).GetItem(),
            };

            // CurrentSave must be set before WriteCharacterToFile, which writes only CurrentSave.
            CurrentSave = Saves.Last();
            CurrentSave.characterData = characterData;
            WriteCharacterToFile(false, true);
        }

        /// <summary>
        /// Rebuilds Saves from every *.save file directly inside the Saves folder; Backups is
        /// skipped because GetFiles searches only the top directory by default. If the folder does
        /// not exist, Saves stays empty. A file that fails to read or deserialize is logged and
        /// skipped, so one bad file does not stop the rest.
        /// </summary>
        public void LoadAllCharacters()
        {
            Saves.Clear();

            var path = Application.persistentDataPath + "/" + characterFolder + "/";
            if (!Directory.Exists(path))
                return;

            var files = Directory.GetFiles(path, "*." + fileExtension);
            foreach (var file in files)
            {
                try
                {
                    var level = ZeroFormatterSerializer.Deserialize<GameSaveData>(File.ReadAllBytes(file));
                    Debug.Log(level.characterData.characterName);
                    Debug.Log(level.worldData.coins);
                    Saves.Add(level);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
            }
        }

        /// <summary>
        /// Pulls live state into CurrentSave (inventory, the active scene's farm tiles,
        /// decorations, animals and pets) before writing, so the file holds all of it;
        /// WriteCharacterToFile has to stay last.
        /// </summary>
        public void SaveGame()
        {
            SavePlayerData();
            SavePlayerInventory();
            SaveAllFarmingInfo();
            SaveDecorations();
            SaveAnimals();
            SavePets();
            WriteCharacterToFile();
        }

        /// <summary>
        /// Pushes the current save into the scene once; LoadedGame must be reset before another
        /// call does anything. LoadPlayerData runs first, so foodStats is non-null for the steps
        /// after it.
        /// </summary>
        public void LoadGame()
        {
            if (LoadedGame)
                return;

            LoadPlayerData();
            LoadPlayerInventory();
            LoadQuests();
            LoadFarmingInfo();
            LoadTileInfo();
            LoadDecorations();
            LoadAnimals();
            LoadPets();

            LoadedGame = true;
        }

        public void LoadPlayerData()
        {
            if (CurrentSave.characterData.foodStats == null)
                CurrentSave.characterData.foodStats = new();
        }

        public void SavePlayerData()
        {
        }

        public void SavePlayerInventory()
        {
            SavePlayerInventory(Player.Instance.Inventory.Items);
        }

        /// <summary>
        /// Replaces the saved inventory with the given slots. The dictionary is cleared, then each
        /// entry is stored under its slot number cast to short, so an empty list saves an empty
        /// inventory and a repeated slot number keeps the last entry. Returns without changes when
        /// Player.Instance or Items is null.
        /// </summary>
        public void SavePlayerInventory(List<SlotItemData> Items)
        {
            if (!Player.Instance || Items == null)
                return;

            CurrentSave.characterData.Items.Clear();

            foreach (var item in Items)
            {
                CurrentSave.characterData.Items[(short)item.slotNumber] = new()
                {
                    Item = item.item,
                    Amount = item.amount,
                };
            }
        }

        public void LoadPlayerInventory()
        {
            // Skips the call when Player.Instance is null.
            Player.Instance?.PlayerInventory.LoadPlayerInventory();
        }

        /// <summary>
        /// Replaces a null list with an empty one, which SaveAnimals relies on when it clears the
        /// list, then spawns each saved animal.
        /// </summary>
        public void LoadAnimals()
        {
            CurrentWorld.animals = CurrentWorld.animals ?? new List<AnimalPositionData>();

            foreach (var animal in CurrentWorld.animals)
            {
                CreateAnimal(animal);
            }
        }

        public void CreateAnimal(AnimalPositionData animalPositionData)
        {
            // The animal's id is looked up in ItemDatabase; that item's useItem must be an
            // AnimalSpawnItem, otherwise the cast throws.
            var item = (AnimalSpawnItem)ItemDatabase.GetItemData((int)animalPositionData.id).useItem;
            item.SpawnAnimal(animalPositionData);
        }

        /// <summary>
        /// Replaces the world's animal list with the keys of NPCManager.Instance.animals; this
        /// needs the list to be non-null, which LoadAnimals ensures.
        /// </summary>
        public void SaveAnimals()
        {
            CurrentWorld.animals.Clear();

            foreach (var animal in NPCManager.Instance.animals)
            {
                CurrentWorld.animals.Add(animal.Key);
            }
        }

        /// <summary>
        /// Same null-to-empty step as LoadAnimals, then spawns each saved pet.
        /// </summary>
        public void LoadPets()
        {
            CurrentWorld.pets = CurrentWorld.pets ?? new List<PetPositionData>();

            foreach (var pet in CurrentWorld.pets)
            {
                CreatePet(pet);
            }
        }

        public void CreatePet(PetPositionData petPositionData, bool fromLocal = true)
        {
            // Same lookup rule as CreateAnimal, with PetSpawnItem; fromLocal is passed through to
            // SpawnPet.
            var item = (PetSpawnItem)ItemDatabase.GetItemData((int)petPositionData.id).useItem;
            item.SpawnPet(petPositionData, true, fromLocal);
        }

        /// <summary>
        /// Replaces the world's pet list with the keys of NPCManager.Instance.pets; needs the list
        /// LoadPets made non-null.
        /// </summary>
        public void SavePets()
        {
            CurrentWorld.pets.Clear();

            foreach (var pet in NPCManager.Instance.pets)
            {
                CurrentWorld.pets.Add(pet.Key);
            }
        }

        /// <summary>
        /// Restarts each saved quest by ID through QuestManager, passing its saved per-quest byte
        /// data, or an empty dictionary when none was stored.
        /// </summary>
        public void LoadQuests()
        {
            foreach (var quest in CurrentSave.characterData.QuestData)
            {
                Player.Instance.QuestList.StartQuest(
                    SingletonBehaviour<QuestManager>.Instance.GetQuest(quest.Key),
                    quest.Value == null ? new Dictionary<string, byte[]>() : quest.Value,
                    true
                );
            }
        }

        /// <summary>
        /// Copies every decoration in GameManager.Instance.objects whose id is not -1 into
        /// CurrentWorld. A decoration can sit under several keys of objects; the set makes SaveMeta
        /// run once per decoration, while an entry is written once per key, always at the
        /// decoration's own position, so repeat writes just replace each other. Does nothing when
        /// GameManager.Instance is null.
        /// </summary>
        public void SaveDecorations()
        {
            if(!GameManager.Instance)
                return;

            var multiChunkDecorations = new HashSet<Decoration>();

            foreach (var kvp in GameManager.Instance.objects)
            {
                var decoration = kvp.Value;
                if(decoration.id != -1)
                {
                    if (!multiChunkDecorations.Contains(decoration))
                    {
                        decoration.SaveMeta();
                        multiChunkDecorations.Add(decoration);
                    }
                    // x and y are cast unchecked to ushort and z to sbyte, so a negative x or y
                    // wraps (-1 becomes 65535); RemoveDecorationFromSave casts the same way, so
                    // keys still match.
                    var data = new DecorationPositionData()
                    {
                        x = (ushort)decoration.Position.x,
                        y = (ushort)decoration.Position.y,
                        z = (sbyte)decoration.Position.z,
                        id = decoration.id,
                        sceneID = (short)decoration.sceneID,
                        meta = decoration.meta,
                    };
                    SaveDecoration(data);
                }
            }
        }

        /// <summary>
        /// Stores the entry in its scene's dictionary under (x, y, z), creating that dictionary on
        /// first use; a decoration already saved at the same spot and layer is replaced.
        /// </summary>
        public void SaveDecoration(DecorationPositionData decorationPositionData)
        {
            if (!CurrentWorld.Decorations.ContainsKey(decorationPositionData.sceneID))
                CurrentWorld.Decorations[decorationPositionData.sceneID] = new();
            KeyTuple<ushort, ushort, sbyte> key = new KeyTuple<ushort, ushort, sbyte>(decorationPositionData.x, decorationPositionData.y, decorationPositionData.z);
            CurrentWorld.Decorations[decorationPositionData.sceneID][key] = decorationPositionData;
        }

        /// <summary>
        /// Removes the saved entry at position in the given scene; an unknown scene or position is
        /// ignored.
        /// </summary>
        public void RemoveDecorationFromSave(Vector3Int position, int sceneID)
        {
            short scene = (short)sceneID;
            if (!CurrentWorld.Decorations.ContainsKey(scene))
                return;
            KeyTuple<ushort, ushort, sbyte> key = new KeyTuple<ushort, ushort, sbyte>((ushort)position.x, (ushort)position.y, (sbyte)position.z);
            CurrentWorld.Decorations[scene].Remove(key);
        }

        /// <summary>
        /// Places the active scene's saved decorations in three passes, Background, Middleground
        /// and Foreground, so lower layers are placed before the layers above them; an entry whose
        /// z matches none of these is not placed. Each pass loops over a ToList snapshot, so
        /// placement can change the saved dictionary without breaking the loop.
        /// </summary>
        public void LoadDecorations()
        {
            short scene = ScenePortalManager.ActiveSceneIndex;
            if (CurrentWorld?.Decorations != null && CurrentWorld.Decorations.ContainsKey(scene))
            {
                foreach (var decorationPositionData in CurrentWorld.Decorations[scene].Values.ToList())
                {
                    if (decorationPositionData.z == (sbyte)Decoration.DecorationLayer.Background)
                    {
                        GameManager.Instance.SetDecorationFromSave(decorationPositionData);
                    }
                }

                foreach (var decorationPositionData in CurrentWorld.Decorations[scene].Values.ToList())
                {
                    if (decorationPositionData.z == (sbyte)Decoration.DecorationLayer.Middleground)
                    {
                        GameManager.Instance.SetDecorationFromSave(decorationPositionData);
                    }
                }
                foreach (var decorationPositionData in CurrentWorld.Decorations[scene].Values.ToList())
                {
                    if (decorationPositionData.z == (sbyte)Decoration.DecorationLayer.Foreground)
                    {
                        GameManager.Instance.SetDecorationFromSave(decorationPositionData);
                    }
                }
            }
            // Runs even when the scene has no saved decorations.
            GameManager.Instance.RegisterSceneDecorations();
        }

        /// <summary>
        /// Deletes every object in GameManager through a snapshot, since deletion changes objects.
        /// It then discards saved decorations for all scenes and saves whatever remains in objects.
        /// </summary>
        public void ResetDecorations()
        {
            foreach (var kvp in GameManager.Instance.objects.ToList())
            {
                GameManager.Instance.DeleteObjectSubTile(kvp.Key);
            }

            CurrentWorld.decorations = new();
            SaveDecorations();
        }

        /// <summary>
        /// Writes every non-Blank farming tile of TileManager into the active scene's saved data.
        /// Saved entries for tiles that are now Blank are left as they are;
        /// RemoveFarmingInfoFromSave is what drops one.
        /// </summary>
        public void SaveAllFarmingInfo()
        {
            if(!TileManager.Instance)
                return;

            short scene = ScenePortalManager.ActiveSceneIndex;
            foreach (var kvp in TileManager.Instance.farmingData)
            {
                var farm = kvp.Value;
                if (farm != FarmingTileInfo.Blank)
                    SaveFarmingInfo(new(kvp.Key.x, kvp.Key.y), scene, farm);
            }
        }

        /// <summary>
        /// Stores the enum as a byte under (x, y) in the given scene, creating the scene's
        /// dictionary on first use; only values 0 to 255 survive the round trip.
        /// </summary>
        public void SaveFarmingInfo(Vector2Int position, short scene, FarmingTileInfo info)
        {
            if (!CurrentWorld.FarmingInfo.ContainsKey(scene))
                CurrentWorld.FarmingInfo[scene] = new();
            KeyTuple<ushort, ushort> key = new KeyTuple<ushort, ushort>((ushort)position.x, (ushort)position.y);
            CurrentWorld.FarmingInfo[scene][key] = (byte)info;
        }

        /// <summary>
        /// Same byte storage as SaveFarmingInfo, but always in the active scene.
        /// </summary>
        public void SaveTileInfo(Vector2Int position, TileInfo info)
        {
            short scene = ScenePortalManager.ActiveSceneIndex;

            if (!CurrentWorld.TileInfo.ContainsKey(scene))
                CurrentWorld.TileInfo[scene] = new();
            KeyTuple<ushort, ushort> key = new KeyTuple<ushort, ushort>((ushort)position.x, (ushort)position.y);
            CurrentWorld.TileInfo[scene][key] = (byte)info;
        }

        public void RemoveFarmingInfoFromSave(Vector2Int position, short sceneIndex)
        {
            if (!CurrentWorld.FarmingInfo.ContainsKey(sceneIndex))
                return;
            KeyTuple<ushort, ushort> key = new KeyTuple<ushort, ushort>((ushort)position.x, (ushort)position.y);
            CurrentWorld.FarmingInfo[sceneIndex].Remove(key);
        }

        /// <summary>
        /// Returns Blank when the scene or position has no saved entry, otherwise the stored byte
        /// cast back to FarmingTileInfo.
        /// </summary>
        public FarmingTileInfo GetFarmingInfo(Vector2Int position, short sceneIndex)
        {
            if (!CurrentWorld.FarmingInfo.ContainsKey(sceneIndex))
                return FarmingTileInfo.Blank;
            KeyTuple<ushort, ushort> key = new KeyTuple<ushort, ushort>((ushort)position.x, (ushort)position.y);
            if (!CurrentWorld.farmingInfo[sceneIndex].TryGetValue(key, out var value))
                return FarmingTileInfo.Blank;
            return (FarmingTileInfo)value;
        }

        /// <summary>
        /// Merges the active scene's saved tiles into TileManager.farmingData, overwriting matching
        /// positions and keeping the rest. It then refreshes farm, hoe and water visuals for every
        /// key in farmingData, not only the loaded ones. Does nothing when the scene has no saved
        /// farming data.
        /// </summary>
        public void LoadFarmingInfo()
        {
            short scene = ScenePortalManager.ActiveSceneIndex;
            if (CurrentWorld?.FarmingInfo != null && CurrentWorld.FarmingInfo.ContainsKey(scene))
            {
                foreach (var info in CurrentWorld.FarmingInfo[scene])
                {
                    var key = new Vector2Int(info.Key.Item1, info.Key.Item2);
                    TileManager.Instance.farmingData[key] = (FarmingTileInfo)info.Value;
                }

                if (GameManager.Instance && TileManager.Instance.farmingData != null)
                {
                    foreach (var key in TileManager.Instance.farmingData.Keys)
                    {
                        TileManager.Instance.UpdateFarmVisual(key, false);
                        TileManager.Instance.UpdateHoeVisual(key, false);
                        TileManager.Instance.UpdateWaterVisual(key, false);
                    }
                }
            }
        }

        /// <summary>
        /// Same merge as LoadFarmingInfo, into tileData, followed by UpdateTileInfo on every entry.
        /// </summary>
        public void LoadTileInfo()
        {
            short scene = ScenePortalManager.ActiveSceneIndex;
            if (CurrentWorld?.TileInfo != null && CurrentWorld.TileInfo.ContainsKey(scene))
            {
                foreach (var info in CurrentWorld.TileInfo[scene])
                {
                    var key = new Vector2Int(info.Key.Item1, info.Key.Item2);
                    TileManager.Instance.tileData[key] = (TileInfo)info.Value;
                }
                if (GameManager.Instance && TileManager.Instance.tileData != null)
                {
                    foreach (var kvp in TileManager.Instance.tileData)
                    {
                        TileManager.Instance.UpdateTileInfo(kvp.Key, kvp.Value, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns Blank when the scene or position has no saved entry, otherwise the stored byte
        /// cast back to TileInfo.
        /// </summary>
        public TileInfo GetTileInfo(Vector2Int position, short sceneIndex)
        {
            if (!CurrentWorld.TileInfo.ContainsKey(sceneIndex))
                return TileInfo.Blank;
            KeyTuple<ushort, ushort> key = new KeyTuple<ushort, ushort>((ushort)position.x, (ushort)position.y);
            if (!CurrentWorld.tileInfo[sceneIndex].TryGetValue(key, out var value))
                return TileInfo.Blank;
            return (TileInfo)value;
        }

        /// <summary>
        /// Destroys only the active-scene farming tiles that also have a saved entry. It then
        /// discards saved farming data for every scene and saves the active scene's remaining
        /// non-Blank tiles again.
        /// </summary>
        public void ResetFarmingInfo()
        {
            // Loops over a snapshot, since DestroyFarmingTile may change farmingData.
            foreach (var kvp in TileManager.Instance.farmingData.ToList())
            {
                KeyTuple<ushort, ushort> key = new KeyTuple<ushort, ushort>((ushort)kvp.Key.x, (ushort)kvp.Key.y);
                if(CurrentWorld.FarmingInfo.ContainsKey(ScenePortalManager.ActiveSceneIndex) && CurrentWorld.FarmingInfo[ScenePortalManager.ActiveSceneIndex].ContainsKey(key))
                {
                    TileManager.Instance.DestroyFarmingTile(kvp.Key, ScenePortalManager.ActiveSceneIndex);
                }
            }
            CurrentWorld.farmingInfo = new();
            SaveAllFarmingInfo();
        }

        #region Character Progress
        /// <summary>
        /// Character progress values are raw bytes in characterData's progress dictionary under the
        /// ID's stable hash, so each ID must be read with the getter for the type it was written
        /// with: a bool is 1 byte, an int or float 4. An ID that was never set reads as false.
        /// </summary>
        public bool GetProgressBoolCharacter(string progressID)
        {
            TryGetProgressBoolCharacter(progressID, out var value);
            return value;
        }

        public void SetProgressBoolCharacter(string progressID, bool value)
        {
            // BitConverter stores a bool as a single byte, 1 for true and 0 for false.
            CurrentSave.characterData.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Returns false with value false when the ID was never set; ToBoolean reads only the first
        /// byte and treats any non-zero byte as true.
        /// </summary>
        public bool TryGetProgressBoolCharacter(string progressID, out bool value)
        {
            if (CurrentSave.characterData.progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = BitConverter.ToBoolean(data, 0);
                return true;
            }
            value = false;
            return false;
        }
        #endregion

        #region Character Progress World Specific
        /// <summary>
        /// World progress uses the same byte format but lives in CurrentWorld, so on a client it
        /// goes to LoadedWorld; the getters expect CurrentWorld to be non-null.
        /// </summary>
        public bool GetProgressBoolWorld(string progressID)
        {
            TryGetProgressBoolWorld(progressID, out var value);
            return value;
        }

        /// <summary>
        /// Writes now when a world exists, otherwise queues the write until ScenePortalManager
        /// reports a loaded world; either way, onSetProgressBoolWorld fires when the value is
        /// applied. With fromLocal true, the FromRPC event fires at once, even while the write
        /// itself is still queued.
        /// </summary>
        public void SetProgressBoolWorld(string progressID, bool value = true, bool fromLocal = true)
        {
            if (CurrentWorld != null) // connected to world already
            {
                CurrentWorld.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
                onSetProgressBoolWorld?.Invoke(progressID, value);
            }
            else
            {
                // The lambda captures progressID and value and looks up CurrentWorld only when it
                // runs.
                progressOnWorldLoad.Enqueue(() =>
                {
                    CurrentWorld.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
                    onSetProgressBoolWorld?.Invoke(progressID, value);
                });
            }
            if (fromLocal)
            {
                onSetProgressBoolWorldFromRPC?.Invoke(progressID, value);
            }
        }

        public bool TryGetProgressBoolWorld(string progressID, out bool value)
        {
            if (CurrentWorld.Progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = BitConverter.ToBoolean(data, 0);
                return true;
            }
            value = false;
            return false;
        }
        #endregion


        /// <summary>
        /// Shares the character progress dictionary with the bool and int setters; a float is
        /// stored as 4 bytes in the machine's byte order.
        /// </summary>
        public void SetProgressFloat(string progressID, float value)
        {
            CurrentSave.characterData.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
        }

        /// <summary>
        /// Returns false and 0 when the ID was never set; a value written by a bool setter has only
        /// 1 byte, and ToSingle throws on it.
        /// </summary>
        public bool TryGetProgressFloat(string progressID, out float value)
        {
            if (CurrentSave.characterData.progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = BitConverter.ToSingle(data, 0);
                return true;
            }
            value = 0.0f;
            return false;
        }

        public float GetProgressFloat(string progressID)
        {
            if (!TryGetProgressFloat(progressID, out var output))
                return 0.0f;
            return output;
        }


        /// <summary>
        /// Same write-now-or-queue flow as SetProgressBoolWorld, for a float.
        /// </summary>
        public void SetProgressFloatWorld(string progressID, float value, bool fromLocal = true)
        {
            if(CurrentWorld != null) // connected to world already
            {
                CurrentWorld.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
                onSetProgressFloatWorld?.Invoke(progressID, value);
            }
            else
            {
                progressOnWorldLoad.Enqueue(() =>
                {
                    CurrentWorld.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
                    onSetProgressFloatWorld?.Invoke(progressID, value);
                });
            }
            if(fromLocal)
            {
                onSetProgressFloatWorldFromRPC?.Invoke(progressID, value);
            }
        }

        public bool TryGetProgressFloatWorld(string progressID, out float value)
        {
            if (CurrentWorld.Progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = BitConverter.ToSingle(data, 0);
                return true;
            }
            value = 0.0f;
            return false;
        }

        public float GetProgressFloatWorld(string progressID)
        {
            if (!TryGetProgressFloatWorld(progressID, out var output))
                return 0.0f;
            return output;
        }

        /// <summary>
        /// Stored as 4 bytes in machine byte order, e.g. 5 becomes 05 00 00 00 on a little-endian
        /// machine.
        /// </summary>
        public void SetProgressIntCharacter(string progressID, int value)
        {
            CurrentSave.characterData.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
        }
        public bool TryGetProgressIntCharacter(string progressID, out int value)
        {
            if (CurrentSave.characterData.progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = BitConverter.ToInt32(data, 0);
                return true;
            }
            value = 0;
            return false;
        }

        public int GetProgressIntCharacter(string progressID)
        {
            if(!TryGetProgressIntCharacter(progressID, out var value))
                return 0;
            return value;
        }



        /// <summary>
        /// Same write-now-or-queue flow as SetProgressBoolWorld, for an int.
        /// </summary>
        public void SetProgressIntWorld(string progressID, int value, bool fromLocal = true)
        {
            if (CurrentWorld != null) // connected to world already
            {
                CurrentWorld.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
                onSetProgressIntWorld?.Invoke(progressID, value);
            }
            else
            {
                progressOnWorldLoad.Enqueue(() =>
                {
                    CurrentWorld.Progress[progressID.GetStableHashCode()] = BitConverter.GetBytes(value);
                    onSetProgressIntWorld?.Invoke(progressID, value);
                });
            }
            if (fromLocal)
            {
                onSetProgressIntWorldFromRPC?.Invoke(progressID, value);
            }
        }
        public bool TryGetProgressIntWorld(string progressID, out int value)
        {
            if (CurrentWorld.Progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = BitConverter.ToInt32(data, 0);
                return true;
            }
            value = 0;
            return false;
        }

        public int GetProgressIntWorld(string progressID)
        {
            if (!TryGetProgressIntWorld(progressID, out var value))
                return 0;
            return value;
        }

        /// <summary>
        /// ASCII encoding turns every character above 127 into '?', so such characters do not
        /// round-trip; a null value throws.
        /// </summary>
        public void SetProgressStringCharacter(string progressID, string value)
        {
            CurrentSave.characterData.Progress[progressID.GetStableHashCode()] = System.Text.Encoding.ASCII.GetBytes(value);
        }

        /// <summary>
        /// Decodes the whole stored array as ASCII; an ID that was never set gives an empty string
        /// and false.
        /// </summary>
        public bool TryGetProgressString(string progressID, out string value)
        {
            if (CurrentSave.characterData.progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = System.Text.Encoding.ASCII.GetString(data);
                return true;
            }
            value = "";
            return false;
        }

        public string GetProgressStringCharacter(string progressID)
        {
            if (!TryGetProgressString(progressID, out var value))
                return "";
            return value;
        }



        /// <summary>
        /// Writes now or queues like the other world setters; the FromRPC event fires at once when
        /// fromLocal is true.
        /// </summary>
        public void SetProgressStringWorld(string progressID, string value, bool fromLocal = true)
        {
            if (CurrentWorld != null) // connected to world already
            {
                CurrentWorld.Progress[progressID.GetStableHashCode()] = System.Text.Encoding.ASCII.GetBytes(value);
            }
            else
            {
                progressOnWorldLoad.Enqueue(() =>
                {
                    CurrentWorld.Progress[progressID.GetStableHashCode()] = System.Text.Encoding.ASCII.GetBytes(value);
                });
            }
            if (fromLocal)
            {
                onSetProgressStringWorldFromRPC?.Invoke(progressID, value);
            }
        }
        public bool TryGetProgressStringWorld(string progressID, out string value)
        {
            if (CurrentWorld.Progress.TryGetValue(progressID.GetStableHashCode(), out var data))
            {
                value = System.Text.Encoding.ASCII.GetString(data);
                return true;
            }
            value = "";
            return false;
        }

        public string GetProgressStringWorld(string progressID)
        {
            if (!TryGetProgressStringWorld(progressID, out var value))
                return "";
            return value;
        }


        /// <summary>
        /// Adds a signed amount to CurrentWorld's coin total, so a negative value spends coins, and
        /// the total is not clamped. Sound and onAddCoins happen only for local calls; sound also
        /// needs playAudio.
        /// </summary>
        public void AddCoins(uint playerID, int coins, bool fromLocal = true, bool playAudio = true)
        {
            CurrentWorld.coins += coins;
            if (playAudio && fromLocal)
            {
                AudioManager.Instance.PlayOneShot(Prefabs.Instance.addMoneySound, Player.Instance.GraphicsPosition, 0.5f, 0.1f);
            }
            if (fromLocal)
            {
                onAddCoins?.Invoke(playerID, coins);
            }
        }

        /// <summary>
        /// Same flow as AddCoins, for CurrentWorld's orb total.
        /// </summary>
        public void AddOrbs(uint playerID, int orbs, bool fromLocal = true, bool playAudio = true)
        {
            CurrentWorld.orbs += orbs;
            if (playAudio && fromLocal)
            {
                AudioManager.Instance.PlayOneShot(Prefabs.Instance.addOrbsSound, Player.Instance.GraphicsPosition, 0.5f, 0.1f);
            }
            if (fromLocal)
            {
                onAddOrbs?.Invoke(playerID, orbs);
            }
        }

        /// <summary>
        /// Same flow as AddCoins, for CurrentWorld's ticket total.
        /// </summary>
        public void AddTickets(uint playerID, int tickets, bool fromLocal = true, bool playAudio = true)
        {
            CurrentWorld.tickets += tickets;
            if (playAudio && fromLocal)
            {
                AudioManager.Instance.PlayOneShot(Prefabs.Instance.addTicketsSound, Player.Instance.GraphicsPosition, 0.5f, 0.1f);
            }
            if (fromLocal) {
                onAddTickets?.Invoke(playerID, tickets);
            }
        }
    }
}
