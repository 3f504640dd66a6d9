/*
 * Returns the additive bonus for one stat, built from unlocked profession nodes, profession
 * levels, world progress flags, the scene's map type and nearby crops or trees. Each case sums
 * fixed amounts for the conditions that hold. The nearby-object bonuses come from physics scans
 * that run only on every 60th frame, and their results are cached in fields between scans. Stats
 * with no case return 0.
 */
using UnityEngine;

namespace Wish
{
    public class SkillStats : MonoBehaviour
    {
        /// <summary>
        /// Each of these holds either 0 or 0.2. They stay at 0 until a scan runs on a frame
        /// divisible by 60.
        /// </summary>
        private float nearbyCropRegen;
        private float nearbyTreeRegen;

        public float GetStat(StatType stat)
        {
            // Every bonus adds to this total. For example, Movespeed with Foraging2a and
            // Foraging5a gives 0.13, rising to 0.18 when mounted with Foraging6a.
            float value = 0;

            switch (stat)
            {
                case StatType.Movespeed:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging2a"))
                        value += 0.08f;
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging5a"))
                        value += 0.05f;
                    if (Player.Instance.Mounted &&
                        SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging6a"))
                        value += 0.05f;
                    break;
                case StatType.AttackSpeed:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat1b"))
                        value += 0.1f;
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat5c"))
                        value += 0.1f;
                    break;
                case StatType.AttackDamage:
                    // Scales with combat level: level 4 gives 12.
                    value += 3 * GameSave.CurrentCharacter.Professions[ProfessionType.Combat].level;
                    break;
                case StatType.Health:
                    // Level 4 gives 20.
                    value += 5 * GameSave.CurrentCharacter.Professions[ProfessionType.Combat].level;
                    break;
                case StatType.HealthRegen:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat1d"))
                        value += 0.2f;
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat4d"))
                        value += 0.2f;
                    break;
                // With all three nodes at combat level 5, the total is 15 + 20 + 35 + 10 = 80.
                case StatType.Mana:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat2a"))
                        value += 15;
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat4a"))
                        value += 20;
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat6a"))
                        value += 35;
                    value += 2 * GameSave.CurrentCharacter.Professions[ProfessionType.Combat].level;
                    break;
                case StatType.ManaRegen:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat2d"))
                        value += 0.1f;
                    // Adds 0.05 for each of the five world flags that is set, for up to 0.25.
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming5c"))
                    {
                        if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("NorthTownMonster"))
                            value += 0.05f;
                        if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("ForkedRoadMonster"))
                            value += 0.05f;
                        if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("FarmSnaccoon"))
                            value += 0.05f;
                        if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("ForestFSnaccoon"))
                            value += 0.05f;
                        if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("NelvariSnacoon"))
                            value += 0.05f;
                    }
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming4a"))
                    {
                        // Scans only on frames divisible by 60, and only if ManaRegen is requested
                        // on such a frame; otherwise the last cached value is reused.
                        if (Time.frameCount % 60 == 0)
                        {
                            bool foundCrop = false;
                            // A cast with zero direction returns colliders overlapping a radius-3
                            // circle at the player. The loop stops at the first Crop it finds.
                            foreach (RaycastHit2D raycastHit2D in Physics2D.CircleCastAll(Player.Instance.transform.position, 3f, Vector2.zero))
                            {
                                if (raycastHit2D.transform.GetComponent<Crop>() != null)
                                {
                                    foundCrop = true;
                                    break;
                                }
                            }

                            nearbyCropRegen = foundCrop ? 0.2f : 0;
                        }

                        value += nearbyCropRegen;
                    }
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging7b"))
                    {
                        if (Time.frameCount % 60 == 0)
                        {
                            bool foundTree = false;
                            // Same scan as for crops, with a radius of 4.25 and a search for Tree.
                            foreach (RaycastHit2D raycastHit2D in Physics2D.CircleCastAll(Player.Instance.transform.position, 4.25f, Vector2.zero))
                            {
                                if (raycastHit2D.transform.GetComponent<Tree>() != null)
                                {
                                    foundTree = true;
                                    break;
                                }
                            }

                            nearbyTreeRegen = foundTree ? 0.2f : 0;
                        }

                        value += nearbyTreeRegen;
                    }
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging8a"))
                    {
                        // Checks for scene settings before reading mapType, so a scene without
                        // them adds nothing.
                        if (SceneSettingsManager.Instance.GetCurrentSceneSettings && SceneSettingsManager.Instance.GetCurrentSceneSettings.mapType == MapType.Forest)
                        {
                            value += 0.2f;
                        }
                    }
                    break;
                case StatType.StunChance:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat3b"))
                        value += 0.1f;
                    break;
                case StatType.FlatDamage:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat1c"))
                        value += 2f;
                    break;
                case StatType.Crit:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat6c"))
                        value += 0.1f;
                    break;
                case StatType.DamageReduction:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat3d"))
                        value += 0.2f;
                    break;
                case StatType.Accuracy:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat2b"))
                        value += 0.35f;
                    break;
                case StatType.GoldPerCraft:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining2c"))
                        value += 8f;
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining5c"))
                        value += 12f;
                    break;
                // A flat 150 when Mining1c is unlocked.
                case StatType.MoneyPerDay:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining1c"))
                        value += 150;
                    break;
                case StatType.MiningCrit:
                    if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining3a"))
                        value += 0.1f;
                    break;
            }

            // If every ManaRegen condition holds, the result is 0.1 + 0.25 + 0.2 + 0.2 + 0.2 =
            // 0.95.
            return value;
        }
    }
}
