/*
 * Each stat bonus pairs a stat type with a float amount. ToString turns it into one line of
 * tooltip text. The two operators scale or sum the amount, and StatFormatter writes the two fields
 * to bytes in the order given by their Index attributes. ToString picks a display format for each
 * type, while both operators keep the type and change only the amount.
 */
using System;
using UnityEngine;
using System.Linq.Expressions;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;
using ZeroFormatter.Comparers;

namespace Wish{
    /// <summary>
    /// Serializable lets Unity's own serializer store this struct in inspector fields and assets.
    /// ZeroFormattable separately makes it usable by ZeroFormatter.
    /// </summary>
    [Serializable]
    [ZeroFormattable]
    public struct Stat{
        /// <summary>
        /// Index 0 is written first and index 1 second. Renumbering either one changes the byte
        /// layout, so stats already saved would no longer read back correctly.
        /// </summary>
        [Index(0)] public StatType statType;
        [Index(1)] public float value;
        public Stat(StatType statType, float value){this.statType = statType; this.value = value;}
        /// <summary>
        /// Every result starts with "+ " and ends with a newline, so several stats can be joined
        /// into one block. Whole-number types round with Mathf.RoundToInt, which sends halves to
        /// the even neighbour: 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public override string ToString(){
            string statString = "+ ";
            switch(statType){
                case StatType.AttackDamage:
                    statString += Mathf.RoundToInt(value) + " Attack Damage\n";
                break;
                case StatType.AttackSpeed:
                    // Fraction-valued types are multiplied by 100 before rounding, so 0.25 becomes
                    // "+ 25% Attack Speed".
                    statString += Mathf.RoundToInt(value*100) + "% Attack Speed\n";
                break;
                case StatType.HealthRegen:
                    // Regeneration keeps two decimals instead of rounding, so 1.5 prints as "1.50
                    // HP/Sec". No format provider is passed, so the decimal mark follows the
                    // current culture.
                    statString += String.Format("{0:0.00}",value) + " HP/Sec\n";
                break;
                case StatType.ManaRegen:
                    statString += String.Format("{0:0.00}",value) + " Mana/Sec\n";
                break;
                case StatType.Movespeed:
                    statString += Mathf.RoundToInt(value*100) + "% Movespeed\n";
                break;
                case StatType.Jump:
                    statString += Mathf.RoundToInt(value*100) + "% Jump Height\n";
                break;
                case StatType.LifeSteal:
                    // LifeSteal shows a percent sign but is not scaled. An amount of 5 prints "5%
                    // Lifesteal", while 0.05 rounds to 0%.
                    statString += Mathf.RoundToInt(value) + "% Lifesteal\n";
                break;
                case StatType.Health:
                    statString += Mathf.RoundToInt(value) + " Health\n";
                break;
                case StatType.Mana:
                    statString += Mathf.RoundToInt(value) + " Mana\n";
                break;
                case StatType.Defense:
                    statString += Mathf.RoundToInt(value) + " Defense\n";
                break;
                case StatType.FlatDamage:
                    statString += Mathf.RoundToInt(value) + " Damage to All Attacks\n";    
                break;
                case StatType.MoneyPerDay:
                    statString += Mathf.RoundToInt(value) + " Money Per Day\n";
                break;
                case StatType.RomanceBonus:
                    statString += Mathf.RoundToInt(value) + " Romance Bonus\n";
                break;
                case StatType.BonusFarmingEXP:
                    statString += Mathf.RoundToInt(value) + " Bonus Farming EXP\n";
                break;
                case StatType.BonusFishingEXP:
                    statString += Mathf.RoundToInt(value) + " Bonus Fishing EXP\n";
                break;
                case StatType.BonusCombatEXP:
                    statString += Mathf.RoundToInt(value) + " Bonus Combat EXP\n";
                break;
                case StatType.BonusMiningEXP:
                    statString += Mathf.RoundToInt(value) + " Bonus Mining EXP\n";
                break;
                case StatType.BonusCraftingEXP:
                    statString += Mathf.RoundToInt(value) + " Bonus Crafting EXP\n";
                break;
                case StatType.StunChance:
                    statString += Mathf.RoundToInt(value*100) + "% Chance to stun\n";
                break;
                case StatType.Accuracy:
                    statString += Mathf.RoundToInt(value*100) + "% Accuracy\n";
                break;
				case StatType.SmithingSkill:
					statString += Mathf.RoundToInt(value) + " Smithing Skill\n";
				break;
                case StatType.FarmingSkill:
                    statString += Mathf.RoundToInt(value) + " Farming Skill\n";
                break;
                case StatType.MiningSkill:
                    statString += Mathf.RoundToInt(value) + " Mining Skill\n";
                break;
                case StatType.ExplorationSkill:
                    statString += Mathf.RoundToInt(value) + " Woodcutting Skill\n";
                break;
				case StatType.FishingSkill:
					statString += Mathf.RoundToInt(value) + " Fishing Skill\n";
				break;
                case StatType.DamageReduction:
                    statString += Mathf.RoundToInt(value * 100) + "% Damage Reduction\n";
				break;
                case StatType.GoldPerCraft:
                    statString += Mathf.RoundToInt(value) + " Gold per craft\n";
                break;
                case StatType.BonusExperience:
                    statString += Mathf.RoundToInt(value * 100) + "% Bonus Experience\n";
                break;
                // A type with no case here still produces a line, with the rounded amount and a
                // placeholder label. A new StatType value needs its own case to get a readable
                // label.
                default:
                    statString += Mathf.RoundToInt(value) + " MISSING STAT NAME\n";
                break;
            }
            return statString;
        }
        /// <summary>
        /// Only the amount is scaled and the type is kept: (Defense, 4) * 1.5 gives (Defense, 6).
        /// </summary>
        public static Stat operator*(Stat stat, float c){
            return new Stat(stat.statType, stat.value*c);
        }
        /// <summary>
        /// The result takes the left operand's type and adds both amounts without comparing types,
        /// so (Health, 10) + (Mana, 5) gives (Health, 15). Callers must pair stats of the same
        /// type.
        /// </summary>
        public static Stat operator+(Stat stat1, Stat stat2){
            return new Stat(stat1.statType, stat1.value+stat2.value);
        }
    }
}
