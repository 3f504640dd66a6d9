/*
 * Drives the opening farm tutorial: it hands the player a starting item, shows help notifications
 * and tooltips step by step, and spawns the temporary NPCs Anne and Lucia. Initialize and Start
 * both wait for Player.Instance and subscribe to OnPlayerInitializedAsOwner when it is missing.
 * Start's Setup hooks tool events whose handlers each clear their own hint, save a progress flag,
 * and send the next hint only if that step is not done yet. Update runs every frame for item hints
 * and Anne's spawn, while SpawnLucia and DespawnLucia follow DayCycle hours. The lucia and anne
 * fields prevent duplicate spawns and let OnDisable remove both NPCs.
 */
using QFSW.QC;
using System.Collections.Generic;
using UnityEngine;
using WishNetworking;
using WishNetworking.Client;

namespace Wish
{
    public class PlayerFarmQuestManager : MonoBehaviour, IInitializeOnSceneLoad
    {
        [SerializeField] QuestAsset luciaQuest;
        [SerializeField] TextAsset anneOneLiner;

        /// <summary>
        /// Unity's null check treats a destroyed NPC here as absent, which lets it spawn again.
        /// </summary>
        NPCAI lucia, anne;

        public void Initialize()
        {
            if (Player.Instance)
            {
                // Minute 0 is passed because SpawnLucia only checks the hour.
                SpawnLucia(DayCycle.Instance.Time.Hour, 0);
                GiveHouse();
            }
            else
            {
                Player.OnPlayerInitializedAsOwner += () =>
                {
                    SpawnLucia(DayCycle.Instance.Time.Hour, 0);
                    GiveHouse();
                };
            }
        }


        private void OnEnable()
        {
            DayCycle.OnHourChange += SpawnLucia;
            DayCycle.OnHourChange += DespawnLucia;
        }

        private void OnDisable()
        {
            DayCycle.OnHourChange -= SpawnLucia;
            DayCycle.OnHourChange -= DespawnLucia;

            // Each NPC is destroyed only if it still exists and NPCManager.Instance is not null.
            if (lucia)
            {
                var npcManager = NPCManager.Instance;
                if (npcManager != null)
                    npcManager.DestroyTemporaryNPC(lucia);
            }

            if (anne)
            {
                var npcManager = NPCManager.Instance;
                if (npcManager != null)
                    npcManager.DestroyTemporaryNPC(anne);
            }
        }

        void SpawnInitialFoliage()
        {
            var foliageManager = FoliageManager.Instance;
            if (foliageManager != null)
                foliageManager.SpawnInitialFoliage();
        }

        void Start()
        {
            if (Player.Instance)
            {
                Setup();
            }
            else
            {
                Player.OnPlayerInitializedAsOwner += Setup;
            }
        }

        void GiveHouse()
        {
            // Item 10100 is granted only when the player holds none and the world flag PlacedHouse
            // is unset, so it is not granted again once that flag is saved.
            if (!Player.Instance.Inventory.HasEnough(10100, 1) && !GameSave.Instance.GetProgressBoolWorld("PlacedHouse"))
            {
                Player.Instance.Inventory.AddItem(10100);
            }
        }

        void Setup()
        {
            // Subscribed only once the player exists; OnDestroy removes the same five handlers.
            Hoe.onHoe += OnHoe;
            WateringCan.onWater += OnWater;
            WateringCan.onWateringCanEmpty += OnWateringCanEmpty;
            WateringCan.onFillUpWateringCan += OnFillUpWateringCan;
            Seeds.onPlant += OnPlant;

            SendStartingNotifications();
        }

        private void OnPlant(int seed)
        {
            HelpNotification.Instance.DisableNotification(HelpNotification.PlantSeeds);
            GameSave.Instance.SetProgressBoolCharacter("PlantSeeds", true);

            // Hints form a chain: hoeing sends the planting hint, and planting sends the watering
            // hint, each only while the next step's flag is false.
            if (!GameSave.Instance.GetProgressBoolCharacter("UsedWateringCan"))
            {
                HelpNotification.Instance.SendNotification("用浇水壶左击来浇灌耕地！", HelpNotification.UsedWateringCan);
            }
        }

        void OnDestroy()
        {
            Hoe.onHoe -= OnHoe;
            WateringCan.onWater -= OnWater;
            WateringCan.onWateringCanEmpty -= OnWateringCanEmpty;
            WateringCan.onFillUpWateringCan -= OnFillUpWateringCan;
            Seeds.onPlant -= OnPlant;
        }

        void Update()
        {
            if (!Player.Instance)
                return;

            // Called every frame while no scene transition is running.
            if (Player.Instance && !GameManager.SceneTransitioning)
            {
                SpawnInitialFoliage();
            }

            // While the player carries item 10100, the placing hint is sent; once the item leaves
            // the inventory, the hint is disabled.
            if (Player.Instance.Inventory.HasEnough(10100, 1))
            {
                HelpNotification.Instance.SendNotification("在任意地点放置房屋！", HelpNotification.PlaceHouse);

                // Holding the item completes the tooltip and saves SelectedHouse, which ends this
                // branch for good.
                if (!GameSave.Instance.GetProgressBoolCharacter("SelectedHouse"))
                {
                    if (Player.Instance.Item == 10100)
                    {
                        HelpTooltips.Instance.CompleteNotification(HelpTooltips.SelectedHouse);
                        GameSave.Instance.SetProgressBoolCharacter("SelectedHouse", true);
                    }
                    else
                    {
                        // Searches the inventory's item icons for item 10100 so the tooltip can
                        // point at it, offset by (0, 75, 0) and facing south. Without a match, the
                        // tooltip is sent with no target.
                        var icons = Player.Instance.Inventory.GetComponentsInChildren<ItemIcon>();
                        Transform houseIcon = null;
                        foreach (var icon in icons)
                        {
                            if (icon.item.ID() == 10100)
                            {
                                houseIcon = icon.transform;
                                break;
                            }
                        }

                        if (houseIcon == null)
                        {
                            HelpTooltips.Instance.SendNotification("左键点击选择你的房屋！", null, HelpTooltips.SelectedHouse);
                        }
                        else
                        {
                            HelpTooltips.Instance.SendNotification("左键点击选择你的房屋！", new List<(Transform, Vector3, Direction)>
                                {
                                    (houseIcon, new Vector3(0, 75, 0), Direction.South)
                                }, HelpTooltips.SelectedHouse);
                        }
                    }
                }
            }
            else
            {
                HelpNotification.Instance.DisableNotification(HelpNotification.PlaceHouse);
            }

            // Anne spawns whenever Intro1Quest is held and no Anne exists.
            if (Player.Instance.QuestList.HasQuest("Intro1Quest") && !anne)
            {
                anne = NPCManager.Instance.InstantiateTemporaryNPC("Anne", new Vector3(361.75f, 123.9205f, 0));
                anne.CanTurnInQuests = true;
                anne.FacingDirection = Direction.West;
                anne._currentCycle = anneOneLiner;
                anne.GetDialogueTree();
                anne.dialogueTree.onQuestComplete = () =>
                {
                    // Finishing Anne's quest starts Intro2Quest and walks her 20 units along x
                    // from her spawn point, after which she is destroyed.
                    Player.Instance.QuestList.StartQuest("Intro2Quest");
                    anne.SetFullPath(new List<PathDescription>
                    {
                        new PathDescription() { location =  new Vector3(361.75f, 123.9205f, 0)},
                        new PathDescription() { location =  new Vector3(381.75f, 123.9205f, 0)},
                    }, () => { anne.canInteract = true; NPCManager.Instance.DestroyTemporaryNPC(anne); });
                };
            }
        }

        public void SendStartingNotifications()
        {
            // Before AnneCutscene1 is set, the hoe and watering hints are turned off instead of
            // shown.
            if (GameSave.Instance.GetProgressBoolCharacter("AnneCutscene1"))
            {
                if (!GameSave.Instance.GetProgressBoolCharacter("UsedHoe"))
                    HelpNotification.Instance.SendNotification("按左键使用锄头点击草地进行锄地！", HelpNotification.UsedHoe);

                // Intro1Quest starts only if it was never started or completed, so a reload does
                // not restart it.
                if (!Player.Instance.QuestList.HasQuestOrCompletedQuest("Intro1Quest"))
                    Player.Instance.QuestList.StartQuest("Intro1Quest");
            }
            else
            {
                HelpNotification.Instance.DisableNotification(HelpNotification.UsedWateringCan);
                HelpNotification.Instance.DisableNotification(HelpNotification.UsedHoe);
            }
        }

        void OnHoe()
        {
            HelpNotification.Instance.DisableNotification(HelpNotification.UsedHoe);
            GameSave.Instance.SetProgressBoolCharacter("UsedHoe", true);

            if (!GameSave.Instance.GetProgressBoolCharacter("PlantSeeds"))
            {
                HelpNotification.Instance.SendNotification("在锄过的地上播种！", HelpNotification.PlantSeeds);
            }
        }

        void OnWater(int cropID)
        {
            HelpNotification.Instance.DisableNotification(HelpNotification.UsedWateringCan);
            GameSave.Instance.SetProgressBoolCharacter("UsedWateringCan", true);
        }
        void OnWateringCanEmpty()
        {
            if (!GameSave.Instance.GetProgressBoolCharacter("FilledUpWateringCan"))
                HelpNotification.Instance.SendNotification("水壶已经空了！左键点击水源重新填满！", HelpNotification.FilledWateringCan);
        }
        void OnFillUpWateringCan()
        {
            HelpNotification.Instance.DisableNotification(HelpNotification.FilledWateringCan);
            GameSave.Instance.SetProgressBoolCharacter("FilledUpWateringCan", true);
        }

        void SpawnLucia(int hour, int minute)
        {
            // Lucia appears only after AnneCutscene1, from day 2 on, and while her quest is
            // neither held nor completed; on day 1 nothing spawns at any hour.
            if (Player.Instance.QuestList.HasQuest(luciaQuest.name)
                || Player.Instance.QuestList.QuestComplete(luciaQuest.name)
                || !GameSave.Instance.GetProgressBoolCharacter("AnneCutscene1")
                || DayCycle.Day <= 1)
                return;

            // Covers hours 6 to 18 inclusive. DespawnLucia uses the complement, so hour 5 or 19
            // removes her.
            if (!lucia
                && hour >= 6 && hour <= 18)
            {
                lucia = NPCManager.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(367.7083f, 126.3953f, 0));
                // The callback given to SetQuestList makes her non-interactable and walks her
                // through four waypoints, ending 16 units along x from her spawn point, then
                // destroys her. Once her quest is held or completed, the first guard stops her
                // from respawning.
                lucia.SetQuestList(new List<QuestAsset>() { luciaQuest }, () =>
                {
                    lucia.canInteract = false;
                    lucia.SetFullPath(new List<PathDescription>
                    {
                        new PathDescription() { location =  new Vector3(367.7083f, 126.3953f, 0)},
                        new PathDescription() { location =  new Vector3(369.7083f, 126.3953f, 0)},
                        new PathDescription() { location =  new Vector3(369.7083f, 124.3953f, 0)},
                        new PathDescription() { location =  new Vector3(383.7083f, 124.3953f, 0)},
                    }, () => { lucia.canInteract = true; NPCManager.Instance.DestroyTemporaryNPC(lucia); });
                });
            }
        }

        void DespawnLucia(int hour, int minute)
        {
            if (lucia)
            {
                // She is removed outside hours 6 to 18 whatever her quest state.
                if (hour < 6 || hour > 18)
                {
                    NPCManager.Instance.DestroyTemporaryNPC(lucia);
                }
            }
        }

        public int Order => 1000;
    }
}
