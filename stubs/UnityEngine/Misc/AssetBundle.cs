// Stand-in for asset bundles (AssetBundle, AssetBundleRequest, AssetBundleManifest).
// A bundle file here is a zip archive: each entry is one asset, found by its entry name (case-insensitive,
// as Unity does) and loaded as a TextAsset. The manifest bundle holds an entry "AssetBundleManifest": one
// bundle name a line, optionally followed by ':' and the names of its dependencies separated by spaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> _assets = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		// The bundle in downloaded bytes, or null when they are not a bundle (as WWW.assetBundle gives).
		internal static AssetBundle FromBytes(byte[] bytes)
		{
			try
			{
				var bundle = new AssetBundle();
				using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						using var content = new MemoryStream();
						using (Stream stream = entry.Open())
							stream.CopyTo(content);
						bundle._assets[entry.FullName] = content.ToArray();
					}
				return bundle;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		public void Unload(bool unloadAllLoadedObjects) => _assets.Clear();

		// Completes at once; the asset is null when the bundle has no entry of that name.
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var request = new AssetBundleRequest();
			if (_assets.TryGetValue(name, out byte[] bytes))
				request.Asset = type == typeof(AssetBundleManifest) ? new AssetBundleManifest(Encoding.UTF8.GetString(bytes)) : new TextAsset(bytes);
			request.Complete();
			return request;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object Asset;
		public Object asset => Asset;
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> _dependencies = new Dictionary<string, string[]>();

		internal AssetBundleManifest(string text)
		{
			foreach (string line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				string[] parts = line.Split(':');
				_dependencies[parts[0].Trim()] = parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
			}
		}

		public string[] GetAllAssetBundles() => _dependencies.Keys.ToArray();
		public string[] GetAllDependencies(string assetBundleName) => _dependencies.TryGetValue(assetBundleName, out string[] names) ? names : new string[0];
	}
}
