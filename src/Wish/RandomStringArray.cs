/*
 * Serializable weighted table of strings. It picks one entry by rolling against the summed drop
 * chances.
 */
using System;
using UnityEngine;

namespace Wish {
[Serializable]
public class RandomStringArray {
	[SerializeField]
	private StringLoot[] drops;
	private float totalProbability;

	public int Length => drops.Length;

	public RandomStringArray(string[] items, float[] chances) {
		drops = new StringLoot[items.Length];
		totalProbability = 0f;
		for (int i = 0; i < drops.Length; i++) {
			drops[i].drop = items[i];
			drops[i].dropChance = chances[i];
			totalProbability += chances[i];
		}
	}

	public string RandomItem() {
		// The total is recomputed on every call, so the serialized entries need no constructor
		// run.
		totalProbability = 0f;
		for (int i = 0; i < drops.Length; i++) {
			totalProbability += drops[i].dropChance;
		}

		float roll = UnityEngine.Random.Range(0f, totalProbability);
		float runningTotal = 0f;
		for (int j = 0; j < drops.Length; j++) {
			runningTotal += drops[j].dropChance;
			// For example, with chances 1 and 3 the total is 4. A roll of 2.5 passes 1 and stops
			// at 4, returning the second entry.
			if (roll <= runningTotal) {
				return drops[j].drop;
			}
		}

		// Fallback when the loop returns nothing. It throws on an empty table.
		return drops[drops.Length - 1].drop;
	}
}
}
