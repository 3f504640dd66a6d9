// Stand-in for the Unity engine: AssetBundleRequest.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AssetBundleRequest : AsyncOperation
	{
		public virtual Object[] allAssets { get; internal set; }
	}
}
