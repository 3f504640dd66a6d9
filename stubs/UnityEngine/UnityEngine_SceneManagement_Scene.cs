// Stand-in for the Unity engine: Scene (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public partial struct Scene
	{
		public string name { get; set; }
		public int buildIndex { get; set; }
		public GameObject[] GetRootGameObjects() { throw new System.NotImplementedException(); }
	}
}
