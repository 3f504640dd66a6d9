/*
 * Lowers raw damage by defense and a fractional reduction, never below zero. For example, damage
 * 100, defense 40 and reduction 0.25 give 95 × 0.833 × 0.75 ≈ 59.4.
 */
using UnityEngine;

namespace Wish {
    public static class DamageCalculator {
        public static float CalculateFinalDamage(float damage, float defense, float damageReduction = 0f) {
            // 𝙳𝚊𝚖𝚊𝚐𝚎 −  (defense / 8)  𝚡 [100 / (100 + { defense /2 })]  𝚡  [1 - damageReduction]
            float result = damage;
            result -= defense / 8f;
            result *= 100 / (100 + (defense / 2f));
            result *= 1 - damageReduction;
            result = Mathf.Max(0, result);
            return result;
        }
    }
}
