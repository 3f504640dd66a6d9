// Stand-in for TextMeshPro: ObjectSpin (skeleton; members the game calls).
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
