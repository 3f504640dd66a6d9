// Stand-in for TextMeshPro: TMP_ExampleScript_01: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro.Examples
{
	public partial class TMP_ExampleScript_01 : MonoBehaviour
	{
		public enum objectType
		{
		}
	}
}
