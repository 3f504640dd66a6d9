/*
 * Places the player's house decoration, whose serialized meta holds a player number and a tier,
 * and keeps its graphics and scene portal in step with that tier. SetMeta and ReceiveNewMeta load
 * the meta and call Build, which shows the graphic for the tier and points the portal at a scene
 * named from the tier and player number. Upgrade raises the tier one step at a time and carries
 * wallpaper progress and decorations over to the new house scene. It then rebuilds, reserializes
 * and broadcasts the meta.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZeroFormatter;

namespace Wish
{
    public class PlayerHouse : Decoration 
    {
        [SerializeField]
        private GameObject[] _builtHouseGraphics;
        [SerializeField]
        private ScenePortalSpot _portal;

        private HouseData data;

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);
            // If the meta cannot be read, the house falls back to player 0, tier 1.
            if (!DeserializeMeta<HouseData>(decorationData.meta, out data)) 
            {
                data.playerNumber = 0;
                data.tier = 1;
            }

            data.playerNumber = Mathf.Min(data.playerNumber, 7);

            // Records this house's portal position in the world save, in the slot for its player
            // number capped at 7.
            SingletonBehaviour<GameSave>.Instance.CurrentWorld.HousePortalSpots[Mathf.Min(data.playerNumber, 7)] = 
                new SerializedVector2(_portal.transform.position.x, _portal.transform.position.y);

            Build();
        }

        public override void SaveMeta()
        {
            meta = ZeroFormatterSerializer.Serialize(data);
        }

        public void Build()
        {
            for (int i = 0; i < _builtHouseGraphics.Length; i++)
            {
                // Only the graphic whose index equals the tier is active, so tier 1 shows element
                // 1.
                _builtHouseGraphics[i].SetActive(i == data.tier);
            }

            // For example, tier 2 for player 0 loads the scene named Tier2House0.
            _portal.SetScene(SceneToLoad(data.tier));
            _portal.SetPlayerHouseNumber(Mathf.Min(data.playerNumber, 7));

            // Tier 1, and any tier other than 2 or 3, uses this destination.
            Vector2 teleportDestination = new Vector2(48, 64.5f);

            switch (data.tier)
            {
                case 2:
                    teleportDestination = new Vector2(97, 31.2f);
                    break;
                case 3:
                    teleportDestination = new Vector2(110, 60f);
                    break;
            }

            _portal.SetTeleportDestination(teleportDestination);
        }

        public override void ReceiveNewMeta(byte[] newMeta)
        {
            DeserializeMeta(newMeta, out data);
            // Rebuilds the graphics and portal from the new meta without updating the world's
            // portal spot record.
            Build();
        }

        public override void SendNewMeta(byte[] newMeta)
        {
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }

        private string SceneToLoad(int tier)
        {
            return "Tier" + tier + "House" + Mathf.Min(data.playerNumber, 7);
        }

        public bool Upgrade(int tier) 
        {
            // A tier at or below the current one is rejected without any dialogue.
            if (tier <= data.tier)
            {
                return false;
            }

            // Skipping a tier, such as going from 1 to 3, is rejected with a dialogue.
            if (tier > data.tier + 1)
            {
                Player.Instance.PausePlayerWithDialogue("houseupgrade", "You must upgrade to a tier 2 house first!", null);
                return false;
            }

            // Looks up scene indices for this player's three house scenes. A name missing from the
            // dictionary falls back to index 1.
            int tier1 = SceneSettingsManager.Instance.sceneIndexDictionary.TryGetValue(SceneToLoad(1), out int buildingScene) ?
                buildingScene : 1;
            int tier2 = SceneSettingsManager.Instance.sceneIndexDictionary.TryGetValue(SceneToLoad(2), out int overworldScene) ?
                overworldScene : 1;
            int tier3 = SceneSettingsManager.Instance.sceneIndexDictionary.TryGetValue(SceneToLoad(3), out int back1Scene) ?
                back1Scene : 1;

            // The scene being checked is the tier 1 house when upgrading to tier 2, and the tier 2
            // house otherwise.
            int currentScene = tier == 2 ? tier1 : tier2;

            // Any animal or pet whose key scene is that house blocks the upgrade before anything
            // is changed.
            foreach (var animal in SingletonBehaviour<NPCManager>.Instance.animals)
            {
                if (animal.Key.scene == currentScene)
                {
                    Player.Instance.PausePlayerWithDialogue("houseupgrade", "You can't upgrade a house with animals inside!", null);
                    return false;
                }
            }

            foreach (var pet in SingletonBehaviour<NPCManager>.Instance.pets)
            {
                if (pet.Key.scene == currentScene)
                {
                    Player.Instance.PausePlayerWithDialogue("houseupgrade", "You can't upgrade a house with animals inside!", null);
                    return false;
                }
            }

            // Upgrade
            data.tier = tier;

            // Set Progress
            if (data.tier == 2 && data.playerNumber == 0)
            {
                // World progress flags are set only for player 0's house.
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Tier2House", true);
            }
            if (data.tier == 3 && data.playerNumber == 0)
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld("Tier3House", true);
            }

            if (data.tier == 2)
            {
                // Copies the wallpaper value stored under the tier 1 scene index to the tier 2
                // scene index.
                SingletonBehaviour<GameSave>.Instance.SetProgressIntWorld("WallPaper" + tier2,
                    SingletonBehaviour<GameSave>.Instance.GetProgressIntWorld("WallPaper" + tier1));

                // Snapshots the tier 1 scene's decorations into a list, so the loop does not walk
                // the live dictionary while decorations are placed.
                List<KeyValuePair<KeyTuple<ushort, ushort, sbyte>, DecorationPositionData>> decorationsToMove =
                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.decorations[(short)tier1].ToList();
                foreach (KeyValuePair<KeyTuple<ushort, ushort, sbyte>, DecorationPositionData> kvp in decorationsToMove)
                {
                    DecorationPositionData decorationData = kvp.Value;
                    // Each decoration is placed in the tier 2 scene shifted by (+282, -132). For
                    // example, (10, 200) becomes (292, 68).
                    SingletonBehaviour<GameManager>.Instance.SetDecorationSubTile(
                        new Vector3Int(decorationData.x + 282, decorationData.y - 132, decorationData.z), decorationData.id,
                        tier2, decorationData.meta, true, true, true, true);
                }
            }

            if (data.tier == 3)
            {
                // The tier 2 base, a1 and a2 wallpaper keys map to the tier 3 a, a2 and a3 keys.
                SingletonBehaviour<GameSave>.Instance.SetProgressIntWorld("WallPaper" + tier3 + "a",
                    SingletonBehaviour<GameSave>.Instance.GetProgressIntWorld("WallPaper" + tier2));
                SingletonBehaviour<GameSave>.Instance.SetProgressIntWorld("WallPaper" + tier3 + "a2",
                    SingletonBehaviour<GameSave>.Instance.GetProgressIntWorld("WallPaper" + tier2 + "a1"));
                SingletonBehaviour<GameSave>.Instance.SetProgressIntWorld("WallPaper" + tier3 + "a3",
                    SingletonBehaviour<GameSave>.Instance.GetProgressIntWorld("WallPaper" + tier2 + "a2"));

                List<KeyValuePair<KeyTuple<ushort, ushort, sbyte>, DecorationPositionData>> decorationsToMove =
                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.decorations[(short)tier2].ToList();

                foreach (KeyValuePair<KeyTuple<ushort, ushort, sbyte>, DecorationPositionData> kvp in decorationsToMove)
                {
                    DecorationPositionData decorationData = kvp.Value;

                    Vector2Int offset = new Vector2Int(0, 0);
                    // Decorations with x from 534 to 557 get an extra (-72, +84) on top of (+78,
                    // +120). For example, (540, 10) becomes (546, 214), while (100, 10) becomes
                    // (178, 130).
                    if (decorationData.x >= 534 && decorationData.x < 534 + 24)
                    {
                        offset = new Vector2Int(-72, 84);
                    }

                    SingletonBehaviour<GameManager>.Instance.SetDecorationSubTile(
                        new Vector3Int(decorationData.x + 78 + offset.x, decorationData.y + 120 + offset.y, decorationData.z),
                        decorationData.id, tier3, decorationData.meta, true, true, true, true);
                }
            }

            // Build must follow the tier change so the graphics and portal match. SaveMeta must
            // run before SendNewMeta so the broadcast carries the new tier.
            Build();
            SaveMeta();
            SendNewMeta(meta);

            return true;
        }
    }
}
