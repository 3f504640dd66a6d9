// Stand-in for TextMeshPro: TextMeshProUGUI (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro
{
	public partial class TextMeshProUGUI : TMP_Text
	{
	}
}
