// Stand-in for TextMeshPro: TMP_FrameRateCounter: the members the game uses.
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
