// Stand-in for asset bundles (AssetBundle, AssetBundleRequest, AssetBundleManifest): none are built, so all are empty.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var request = new AssetBundleRequest();
			request.Complete();
			return request;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset => null;
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetAllAssetBundles() => new string[0];
		public string[] GetAllDependencies(string assetBundleName) => new string[0];
	}
}
