// Stands in for Google Mobile Ads (GoogleMobileAds.Api): banner and interstitial that load at once; showing is printed and the interstitial closes a second later.
using System;
using Plugins;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public enum Gender { Male }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public Builder AddKeyword(string keyword) => this;
			public Builder SetGender(Gender gender) => this;
			public Builder SetBirthday(DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		private readonly string _adUnitId;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			_adUnitId = adUnitId;
		}

		/// <summary>
		/// The banner loads at once inside LoadAd, so AdLoaded fires before LoadAd returns and
		/// AdFailedToLoad never fires, whereas the real SDK loads over the network and reports
		/// later.
		/// </summary>
		public void LoadAd(AdRequest request) => AdLoaded?.Invoke(this, EventArgs.Empty);
		public void Show() => Debug.Log("[Ads] banner shown (" + _adUnitId + ")");
		public void Hide() => Debug.Log("[Ads] banner hidden");
		public void Destroy() { }
	}

	public class InterstitialAd
	{
		private readonly string _adUnitId;
		private bool _loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			_loaded = true;
			AdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => _loaded;

		public void Show()
		{
			if (!_loaded)
				return;
			_loaded = false;
			Debug.Log("[Ads] interstitial shown (" + _adUnitId + ")");
			AdOpened?.Invoke(this, EventArgs.Empty);
			// The interstitial closes by itself after a second, whereas the real one stays until
			// the user closes it.
			PluginRunner.After(1f, () =>
			{
				AdClosing?.Invoke(this, EventArgs.Empty);
				AdClosed?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Destroy() { }
	}
}
