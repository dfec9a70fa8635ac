// Stands in for Unity Ads (UnityEngine.Advertisements), the network behind the game's UnityAdsMgr: always ready; a shown video is printed and reports Finished a second later.
using System;
using Plugins;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Initialize(string gameId, bool testMode = false)
		{
			Debug.Log("[Ads] Unity Ads initialized (" + gameId + ")");
		}

		public static bool IsReady(string placementId = null) => true;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("[Ads] Unity Ads video shown (" + placementId + ")");
			PluginRunner.After(1f, () => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}
