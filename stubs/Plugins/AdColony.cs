// Stands in for the AdColony SDK: configuration reports the zones, a requested interstitial arrives on the next frame, showing is printed and the reward is granted a second later.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugins;
using UnityEngine;

namespace AdColony
{
	public enum AdOrientationType { AdColonyOrientationAll }

	public class AppOptions
	{
		public AdOrientationType AdOrientation;
	}

	public class AdOptions
	{
		public bool ShowPrePopup;
		public bool ShowPostPopup;
	}

	public class Zone { }

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public static class Ads
	{
		public static event Action<List<Zone>> OnConfigurationCompleted;
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<string> OnRequestInterstitialFailedWithZone;
		public static event Action<string, bool, string, int> OnRewardGranted;

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			var zones = zoneIds.Select(id => new Zone()).ToList();
			PluginRunner.After(0f, () => OnConfigurationCompleted?.Invoke(zones));
		}

		public static string GetSDKVersion() => "stand-in";

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			PluginRunner.After(0f, () => OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId }));
		}

		public static void ShowAd(InterstitialAd ad)
		{
			Debug.Log("[Ads] AdColony video shown (zone " + ad.ZoneId + ")");
			// No video is played: only the log line appears, and a second later the reward event
			// fires with success true for any zone.
			PluginRunner.After(1f, () => OnRewardGranted?.Invoke(ad.ZoneId, true, "", 0));
		}
	}
}
