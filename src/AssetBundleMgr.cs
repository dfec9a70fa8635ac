/*
 * Keeps asset bundles in step with a remote host and loads them into memory. Init compares the
 * version file on disk with the host's, loads the platform manifest bundle, and lists bundles
 * whose hash changed or that are new. Those are fetched from the host, and the new version file is
 * saved only if no request failed along the way. Then every bundle the manifest lists is
 * requested, from disk where a copy exists. Loaded bundles, in-flight names and dependency lists
 * live in shared static collections, and queued asset loads are polled by this component's Update
 * until their bundle and its dependencies are loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using DataClass;
using WebSocketSharp;

public sealed class AssetBundleMgr : MonoBehaviour
{
	#region Constant

	/// <summary>
	/// Name of the version file, both under the local asset bundle path and on the host.
	/// </summary>
	private const string _fileName = "AssetVersion.txt";

	#endregion // Constant
	
	#region Member

	public static AssetBundleManifest AssetBundleManifest = null;

	/// <summary>
	/// Holds whichever version data won the comparison in ValidationAssetBundleVersion: the remote
	/// copy when it is newer or no local copy parsed, otherwise the local one.
	/// </summary>
	public static AssetBundleVersionData AssetBundleVersionData = null;

	/// <summary>
	/// Keyed by bundle name. Only successful requests add an entry, and UnloadAssetBundleInternal
	/// removes it.
	/// </summary>
	public static readonly Dictionary<string, AssetBundle> LoadedAssetBundles = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Names with a request in flight, so a second request for the same bundle is skipped rather
	/// than started twice.
	/// </summary>
	public static readonly HashSet<string> DownloadingAssetBundles = new HashSet<string>();

	/// <summary>
	/// Operations that Update polls each frame. An entry stays listed while its Update returns
	/// true.
	/// </summary>
	public static readonly List<LoadOperation> InProgressOperations = new List<LoadOperation>();

	/// <summary>
	/// Maps a bundle name to the full dependency list the manifest gave for it. Filled by
	/// DownloadDependencies and read by GetLoadedAssetBundle and UnloadDependencies.
	/// </summary>
	public static readonly Dictionary<string, string[]> Dependencies = new Dictionary<string, string[]>();

	private static string _downloadURL = string.Empty;

	/// <summary>
	/// Raw bytes of a newer remote version file. Null means there is nothing to write, either
	/// because nothing is newer or because a bundle request failed.
	/// </summary>
	private static byte[] _newAssetVersion = null;

	#endregion // Member
	
	#region Method (static)

	public static IEnumerator Init()
	{
		List<string> downloadList = null;
		// downloadList stays null if validation ends before calling back, as it does when no
		// version data could be read.
		yield return ValidationAssetBundleVersion(delegate(List<string> list) { downloadList = list; });
		yield return Persistent.AppVersionMgr.SetAssetVersion();

		if (downloadList != null && 0 < downloadList.Count) {
			Persistent.LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_Downloading"));
			yield return GeneralPopup.Popup(new GeneralPopupConstructor {
				Type = GeneralPopup.GeneralPopupType.Info, 
				Property = BasePopup.PopupProperty.CanNotCancel,
				Title = TextLoader.GetText("UI_Information"), 
				Content = TextLoader.GetText("UI_DataWarning"), 
				Align = TextAnchor.MiddleCenter});
			string downloadingText = TextLoader.GetText("UI_Downloading");
			for (int i = 0; i < downloadList.Count; i++) {
				Persistent.LoadingMgr.SetSpinnerText(string.Format("{0} ({1}/{2})", downloadingText, i+1, downloadList.Count));
				// Forced, so each changed bundle comes from the host even when an older copy is on
				// disk.
				yield return DownloadAssetBundle(downloadList[i], true);
			}
		}

		// The version file is written last so an interrupted or failed download leaves the old
		// version on disk and the next launch retries.
		if (_newAssetVersion != null) {
			BRIVETIXUtil.SaveFile(BRIVETIXUtil.GetAssetBundlePath(), _fileName, _newAssetVersion);
			yield return Persistent.AppVersionMgr.SetAssetVersion();
		}

		Persistent.LoadingMgr.SpinnerTextLoader.Reset();

		// Already loaded bundles return early in DownloadAssetBundleInternal, so this loop only
		// requests the ones not yet in memory.
		string[] assetBundles = AssetBundleManifest.GetAllAssetBundles();
		for(int i=0; i<assetBundles.Length; ++i) {
			yield return DownloadAssetBundle(assetBundles[i]);
		}
	}

	#region Asset Load

	public static bool IsExist(string assetBundleName)
	{
		return LoadedAssetBundles.ContainsKey(assetBundleName);
	}

	#endregion // Asset Load

	#region Update

	/// <summary>
	/// Update returns false once an operation no longer needs polling. The index advances only when
	/// nothing was removed, so no entry is skipped.
	/// </summary>
	void Update()
	{
		for(int i=0; i<InProgressOperations.Count;) {
			if(!InProgressOperations[i].Update())
				InProgressOperations.RemoveAt(i);
			else
				i++;
		} // for
	}

	#endregion // Update

	#region Unload

	/// <summary>
	/// The bundle is unloaded first, then every dependency recorded for it.
	/// </summary>
	public static void UnloadAssetBundle(string assetBundleName)
	{
		UnloadAssetBundleInternal(assetBundleName);
		UnloadDependencies(assetBundleName);
	}

	#endregion // Unload

	#endregion // Method (static)

	#region Property

	public static string DownloadURL
	{
		get
		{
			// Built on first read from the server policy's asset host and the platform name, for
			// example "host/Android/", then cached for later reads.
			if(_downloadURL.IsNullOrEmpty()) {
				_downloadURL = Persistent.ServerPolicy.AssetHost + "/" + BRIVETIXUtil.GetPlatformName() + "/";
			}
			return _downloadURL;
		}
	}

	#endregion // Property

	#region Method (private)

	/// <summary>
	/// Reports through onNeedDownload the names of bundles to fetch, and sets AssetBundleManifest
	/// and AssetBundleVersionData as it goes.
	/// </summary>
	private static IEnumerator ValidationAssetBundleVersion(Action<List<string>> onNeedDownload)
	{
		AssetBundleVersionData localData = null;
		AssetBundleVersionData downloadData = null;
		bool isNew = false;
		string localVersionPath = BRIVETIXUtil.GetAssetBundlePath() + _fileName;
		if(BRIVETIXUtil.IsExistFile(localVersionPath)) {
			Persistent.LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_LoadResourceVersion"));
			yield return ConnectionMgr.WWW(BRIVETIXUtil.GetFilePrefix() + localVersionPath, delegate(WWW www) {
				if(www.error == null && !string.IsNullOrEmpty(www.text)) {
					localData = ClassSerializer.JsonTo<AssetBundleVersionData>(www.text);
				} else {
					localData = null;
				}
				AssetBundleVersionData = localData;
			});
		}

		Persistent.LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_DownloadResourceVersion"));
		yield return ConnectionMgr.WWW(DownloadURL + _fileName, delegate(WWW www) {
			if(www.error == null && !string.IsNullOrEmpty(www.text)) {
				downloadData = ClassSerializer.JsonTo<AssetBundleVersionData>(www.text);
				// Example: local version 3 and remote 4 make the remote data current and keep its
				// bytes for saving. Local 4 and remote 4 keep the local data and download nothing.
				// Local 5 and remote 4 also keep the local data but log a warning.
				if(localData == null || localData.Version < downloadData.Version) {
					_newAssetVersion = www.bytes;
					AssetBundleVersionData = downloadData;
					isNew = true;
				} else {
					AssetBundleVersionData = localData;
					if(downloadData.Version < localData.Version) {
						Common.Log.TraceWarning("Warning! downloadData.Version : " + downloadData.Version + " localData.Version : " + localData.Version);
					}
				}
			}
		});

		// Neither file could be read, so the callback is never reached and the application quits.
		if(localData == null && downloadData == null) {
			Persistent.Instance.ApplicationQuit();
			yield break;
		}

		Persistent.LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_CheckResources"));
		string manifestName = BRIVETIXUtil.GetPlatformName();
		// The manifest comes from the host when there is no usable local version or the remote one
		// is newer. Otherwise the copy on disk is used when it exists.
		bool isManifestDownload = localData == null || isNew;
		yield return DownloadAssetBundle(manifestName, isManifestDownload);
		Persistent.LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_LoadManifest"));
		var op = new LoadAssetOperation(manifestName, "AssetBundleManifest", typeof(AssetBundleManifest));
		InProgressOperations.Add(op);
		// Yielding the operation resumes this coroutine only after IsDone is true, which needs
		// Update to start the asset request first.
		yield return op;
		AssetBundleManifest = op.GetAsset<AssetBundleManifest>();

		var assetBundles = AssetBundleVersionData.Hashs.ToList();
		var downloadList = new List<string>();
		// Example: local hashes {a:h1, b:h2} and remote {a:h1, b:h3, c:h4} give the list [b, c].
		// With no local data every remote bundle is listed, and when the remote version is not
		// newer the list is empty.
		if(isNew) {
			if(localData != null) {
				var localHashes = new Dictionary<string, string>();
				for(int i=0; i<localData.Hashs.Length; ++i) {
					// Dictionary.Add throws ArgumentException if the local file repeats a bundle
					// name.
					localHashes.Add(localData.Hashs[i].AssetBundleName, localData.Hashs[i].Hash128);
				}
				for(int i=0; i<assetBundles.Count; ++i) {
					var bundle = assetBundles[i];
					bool isDownload = false;
					if(localHashes.ContainsKey(assetBundles[i].AssetBundleName)) {
						isDownload = localHashes[bundle.AssetBundleName].CompareTo(bundle.Hash128) == 0 ? false : true;
						if(isDownload) {
							Common.Log.TraceWarning(string.Format("## {0}({1}) => NEW!!!", bundle.AssetBundleName, bundle.Hash128));
						}
					} else {
						isDownload = true;
					}
					if(isDownload) {
						downloadList.Add(bundle.AssetBundleName);
					}
				}
				localHashes.Clear();
			} else {
				for(int i=0; i<assetBundles.Count; ++i) {
					downloadList.Add(assetBundles[i].AssetBundleName);
				}
			}
		}
		onNeedDownload(downloadList);
	}

	#region Asset Load

	/// <summary>
	/// Dependencies are fetched only when the bundle itself was not already loaded or in flight.
	/// </summary>
	private static IEnumerator DownloadAssetBundle(string assetBundleName, bool forceDownload = false)
	{
		bool alreadyProcessed = false;
		yield return DownloadAssetBundleInternal(assetBundleName, forceDownload, delegate(bool isAlreadyProcessed) { alreadyProcessed = isAlreadyProcessed; });
		if(!alreadyProcessed) {
			yield return DownloadDependencies(assetBundleName, forceDownload);
		}
	}

	/// <summary>
	/// isAlreadyProcessed is called with true only when the bundle was skipped. It is never called
	/// with false, so callers must start from false.
	/// </summary>
	private static IEnumerator DownloadAssetBundleInternal(string assetBundleName, bool forceDownload, Action<bool> isAlreadyProcessed)
	{
		AssetBundle bundle = null;
		LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
		if(bundle != null) {
			Common.Log.TraceDebug("# IsExistKey  : " + assetBundleName + " : " + bundle.name);

			if(isAlreadyProcessed != null)
				isAlreadyProcessed(true);
			yield break;
		}

		if(DownloadingAssetBundles.Contains(assetBundleName))  {
			Common.Log.TraceDebug("# Contains  : " + assetBundleName);

			if(isAlreadyProcessed != null)
				isAlreadyProcessed(true);
			yield break;
		}

		string url = null;
		bool isLocal = false;
		// A forced load goes straight to the host. Otherwise a file on disk is read through the
		// file prefix, and the host is used only when no local copy exists.
		if(forceDownload) {
			url = DownloadURL + assetBundleName;
			Common.Log.TraceDebug("# Download : " + url);
		} else {
			var prefix = BRIVETIXUtil.GetFilePrefix();
			var path = BRIVETIXUtil.GetAssetBundlePath() + assetBundleName;
			isLocal = BRIVETIXUtil.IsExistFile(path);
			url = isLocal ? (prefix + path) : (DownloadURL + assetBundleName);
		}

		DownloadingAssetBundles.Add(assetBundleName);
		Common.Log.TraceDebug("# IsLocal    : " + isLocal.ToString());
		yield return ConnectionMgr.WWW(url, delegate(WWW www) {
			// A failed request registers nothing and keeps the cached file; the new version file is
			// then not written, so the next launch downloads the bundle again.
			if(www.error != null) {
				_newAssetVersion = null;
				return;
			}
			// A successful result is written back to disk, including when it was read from the
			// local file.
			LoadedAssetBundles.Add(assetBundleName, www.assetBundle);
			BRIVETIXUtil.SaveFile(BRIVETIXUtil.GetAssetBundlePath(), assetBundleName, www.bytes);
		});
		DownloadingAssetBundles.Remove(assetBundleName);
	}

	/// <summary>
	/// Nothing is fetched while the manifest is unset, so the manifest bundle itself, which is
	/// requested before AssetBundleManifest is assigned, records no dependencies.
	/// </summary>
	private static IEnumerator DownloadDependencies(string assetBundleName, bool forceDownload)
	{
		if(AssetBundleManifest == null)
			yield break;

		// Unity returns the transitive dependencies here, so each one is fetched directly without
		// recursing.
		var dependencies = AssetBundleManifest.GetAllDependencies(assetBundleName);
		if(dependencies == null || dependencies.Length == 0)
			yield break;

		// Recorded again when a bundle whose request failed is loaded later.
		Dependencies[assetBundleName] = dependencies;
		for(int i=0; i<dependencies.Length; ++i) {
			yield return DownloadAssetBundleInternal(dependencies[i], forceDownload, null);
		}
	}

	/// <summary>
	/// Returns null unless the bundle and every dependency recorded for it are loaded. A bundle
	/// with no recorded dependencies is returned as soon as it is loaded.
	/// </summary>
	public static AssetBundle GetLoadedAssetBundle(string assetBundleName)
	{
		if(assetBundleName.IsNullOrEmpty())
			return null;

		AssetBundle bundle = null;
		LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
		if(bundle == null)
			return null;

		string[] dependencies = null;
		if(!Dependencies.TryGetValue(assetBundleName, out dependencies))
			return bundle;

		for(int i=0; i<dependencies.Length; ++i) {
			AssetBundle dependentBundle;
			LoadedAssetBundles.TryGetValue(dependencies[i], out dependentBundle);
			if(dependentBundle == null)
				return null;
		}

		return bundle;
	}

	/// <summary>
	/// Returns null when the bundle is not loaded. Otherwise the queued operation is polled by
	/// Update and can be yielded by a coroutine until the asset is ready.
	/// </summary>
	public static LoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
	{
		if(!LoadedAssetBundles.ContainsKey(assetBundleName))
			return null;

		LoadAssetOperation operation = null;
		operation = new LoadAssetOperation(assetBundleName, assetName, type);
		InProgressOperations.Add(operation);

		return operation;
	}

	private static void UnloadDependencies(string assetBundleName)
	{
		string[] dependencies = null;
		if(!Dependencies.TryGetValue(assetBundleName, out dependencies))
			return;

		for(int i=0; i<dependencies.Length; ++i) {
			UnloadAssetBundleInternal(dependencies[i]);
		}

		Dependencies.Remove(assetBundleName);
	}

	private static void UnloadAssetBundleInternal(string assetBundleName)
	{
		// Looked up directly: a bundle whose dependency another unload took is still unloaded.
		AssetBundle bundle = null;
		LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
		if(bundle == null)
			return;

		// With false, the bundle's data is released, but assets already loaded from it stay in
		// memory.
		bundle.Unload(false);

		LoadedAssetBundles.Remove(assetBundleName);
	}

	#endregion // Asset Load

	#endregion // Method (private)

	#region LoadOperation

	/// <summary>
	/// Implements IEnumerator so a coroutine can yield the operation. Unity keeps waiting while
	/// MoveNext returns true, that is, until IsDone.
	/// </summary>
	public abstract class LoadOperation : IEnumerator
	{
		public object Current
		{
			get
			{
				return null;
			}
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		/// <summary>
		/// Returns true while the operation still needs polling from InProgressOperations, and
		/// false once it can be dropped from the list.
		/// </summary>
		public abstract bool Update();

		public abstract bool IsDone();
	} // LoadOperation

	public class LoadAssetOperation : LoadOperation
	{
		protected string AssetBundleName;
		protected string AssetName;
		protected System.Type Type;

		protected AssetBundleRequest Request;
		protected string DownloadingError = string.Empty;

		public LoadAssetOperation(string bundleName, string assetName, System.Type type)
		{
			AssetBundleName = bundleName;
			AssetName = assetName;
			Type = type;
		}

		/// <summary>
		/// Null until the request completes, and null too when the loaded asset is not a T.
		/// </summary>
		public virtual T GetAsset<T>() where T : UnityEngine.Object
		{
			if(Request != null && Request.isDone)
				return Request.asset as T;
			else
				return null;
		}

		/// <summary>
		/// Waits until GetLoadedAssetBundle returns the bundle with all its dependencies, starts
		/// the asset request once, and then asks to be removed from polling. After that, IsDone
		/// tracks the request.
		/// </summary>
		public override bool Update()
		{
			if(Request != null)
				return false;

			var bundle = GetLoadedAssetBundle(AssetBundleName);
			if(!DownloadingError.IsNullOrEmpty()) {
				return false;
			}
			if(bundle != null) {
				Request = bundle.LoadAssetAsync(AssetName, Type);
				return false;
			} else {
				return true;
			}
		}

		public override bool IsDone()
		{
			if(Request == null && !DownloadingError.IsNullOrEmpty()) {
				Debug.LogError(DownloadingError);
				return true;
			}

			return Request != null && Request.isDone;
		}
	} // LoadAssetOperation

	#endregion // LoadOperation
}
