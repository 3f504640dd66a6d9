// Stand-in for the Unity engine: AssetBundle (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { throw new System.NotImplementedException(); }
		public virtual T[] LoadAllAssets<T>() where T : Object { throw new System.NotImplementedException(); }
		public virtual AssetBundleRequest LoadAllAssetsAsync<T>() { throw new System.NotImplementedException(); }
	}
}
