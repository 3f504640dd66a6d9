// Stand-in for TextMeshPro: TMP_UiFrameRateCounter (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro.Examples
{
	public partial class TMP_UiFrameRateCounter : MonoBehaviour
	{
		public enum FpsCounterAnchorPositions
		{
		}
	}
}
