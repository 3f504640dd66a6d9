/*
 * A plain data holder carrying only a single buff type value.
 */
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Wish
{
	public class BuffInfo {
		public BuffType buffType;
	}
}
