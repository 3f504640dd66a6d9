// Stand-in for TextMeshPro: ObjectSpin: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro.Examples
{
	public partial class ObjectSpin : MonoBehaviour
	{
		public enum MotionType
		{
		}
	}
}
