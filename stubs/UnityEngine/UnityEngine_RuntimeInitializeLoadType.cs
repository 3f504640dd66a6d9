// Stand-in for the Unity engine: RuntimeInitializeLoadType.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimeInitializeLoadType
	{
		AfterSceneLoad,
		BeforeSceneLoad,
	}
}
