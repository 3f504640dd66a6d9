// Stand-in for the Unity engine: AssetBundleCreateRequest.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AssetBundleCreateRequest : AsyncOperation
	{
		public virtual AssetBundle assetBundle { get; internal set; }
	}
}
