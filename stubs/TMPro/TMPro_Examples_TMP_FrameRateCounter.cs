// Stand-in for TextMeshPro: TMP_FrameRateCounter (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro.Examples
{
	public partial class TMP_FrameRateCounter : MonoBehaviour
	{
		public enum FpsCounterAnchorPositions
		{
		}
	}
}
