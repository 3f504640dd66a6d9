// Stand-in for the Unity engine: Scene, a handle on a scene of the build (loaded or not).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public partial struct Scene
	{
		internal readonly StandIn.SceneData data;
		internal Scene(StandIn.SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }
		public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
		public bool isLoaded { get { return data != null && data.loaded; } }
		public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : StandIn.RootsOf(data); }
	}
}
