using System;
using UnityEngine;

namespace Wish {
	/// <summary>
	/// The item table that scenes and prefabs store: a weighted pick of an item, with an amount
	/// range (x to y inclusive) for each.
	/// </summary>
	[Serializable]
	public class RandomArray {
		[SerializeField]
		private ItemData[] items = new ItemData[0];
		[SerializeField]
		private float[] chances = new float[0];
		[SerializeField]
		private Vector2Int[] amounts = new Vector2Int[0];

		public int Length => items.Length;

		public ItemData RandomItem() {
			return RandomItem(out _);
		}

		public ItemData RandomItem(out int amount) {
			amount = 0;
			if (items.Length == 0) return null;

			float total = 0f;
			for (int i = 0; i < items.Length; i++)
				total += Chance(i);

			float sample = UnityEngine.Random.Range(0f, total);
			int picked = items.Length - 1;
			float runningTotal = 0f;
			for (int i = 0; i < items.Length; i++) {
				runningTotal += Chance(i);
				if (sample <= runningTotal) {
					picked = i;
					break;
				}
			}

			Vector2Int range = picked < amounts.Length ? amounts[picked] : Vector2Int.one;
			amount = UnityEngine.Random.Range(range.x, range.y + 1);
			return items[picked];
		}

		private float Chance(int i) {
			return i < chances.Length ? chances[i] : 0f;
		}
	}
}
