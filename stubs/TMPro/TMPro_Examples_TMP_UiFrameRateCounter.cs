// Stand-in for TextMeshPro: TMP_UiFrameRateCounter: the members the game uses.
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
