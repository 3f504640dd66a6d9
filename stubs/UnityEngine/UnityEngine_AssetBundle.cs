// Stand-in for the Unity engine: AssetBundle, a folder of the same JSON assets that Resources reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		AssetFolder folder;

		/// <summary>The bundle is the folder at that path (or named like the file, beside it); null if there is none.</summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			string dir = Directory.Exists(path) ? path : Path.Combine(Path.GetDirectoryName(path) ?? "", Path.GetFileNameWithoutExtension(path));
			var request = new AssetBundleCreateRequest();
			request.Begin(2, () =>
			{
				if (Directory.Exists(dir)) request.assetBundle = new AssetBundle { folder = AssetFolder.Get(dir), name = Path.GetFileName(path) };
				else Debug.LogError("Unable to open archive file: " + path);
			});
			return request;
		}
		public virtual T[] LoadAllAssets<T>() where T : Object { return folder.LoadAll("", typeof(T)).ConvertAll(o => (T)o).ToArray(); }
		public virtual AssetBundleRequest LoadAllAssetsAsync<T>()
		{
			var request = new AssetBundleRequest();
			request.Begin(2, () => request.allAssets = folder.LoadAll("", typeof(T)).ToArray());
			return request;
		}
	}
}
