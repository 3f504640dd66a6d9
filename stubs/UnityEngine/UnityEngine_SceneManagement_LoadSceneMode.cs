// Stand-in for the Unity engine: LoadSceneMode (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Additive,
	}
}
