/*
 * Weighted random picker: each item wins with its chance divided by the sum of all chances, and an
 * optional inclusive min–max range per item lets callers also roll a count. The constructor copies
 * the inputs and caches that sum, so it needs at least one item and arrays at least items.Length
 * long.
 */
using System;
using UnityEngine;

namespace Wish {
	[Serializable]
	public class RandomArray<T> {
		public int Length;
		[SerializeField]
		private T[] items;
		[SerializeField]
		private float[] chances;
		[SerializeField]
		private Vector2Int[] amounts;
		private float totalProbability;

		public RandomArray(T[] items, float[] chances, Vector2Int[] amounts = null) {
			Length = items.Length;

			this.items = new T[Length];
			this.chances = new float[Length];
			this.amounts = new Vector2Int[Length];
			totalProbability = 0f;

			for (int i = 0; i < Length; i++) {
				this.items[i] = items[i];
				this.chances[i] = chances[i];
				totalProbability += chances[i];

				if (amounts == null)
					this.amounts[i] = Vector2Int.one;
				else
					this.amounts[i] = amounts[i];
			}
		}

		public T RandomItem() {
			float sample = UnityEngine.Random.Range(0f, totalProbability);
			float runningTotal = 0f;

			for (int i = 0; i < Length; i++) {
				runningTotal += chances[i];

				// With chances {1, 3} the total is 4; a sample of 2.5 passes 1 but falls within 4,
				// so the second item wins.
				if (sample <= runningTotal)
					return items[i];
			}

			// Fallback when no cumulative total reached the sample.
			return items[Length - 1];
		}

		public T RandomItem(out int amount) {
			float sample = UnityEngine.Random.Range(0f, totalProbability);
			float runningTotal = 0f;

			for (int i = 0; i < Length; i++) {
				runningTotal += chances[i];

				if (sample <= runningTotal) {
					// The int Range excludes its maximum, so y + 1 makes both ends possible; the
					// default (1,1) always gives 1.
					amount = UnityEngine.Random.Range(amounts[i].x, amounts[i].y + 1);
					return items[i];
				}
			}

			amount = UnityEngine.Random.Range(amounts[Length - 1].x, amounts[Length - 1].y + 1);
			return items[Length - 1];
		}
	}
}
