// Stand-in for Odin Inspector (Sirenix): SerializedMonoBehaviour (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public abstract partial class SerializedMonoBehaviour : MonoBehaviour
	{
	}
}
