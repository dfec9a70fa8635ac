/*
 * Drives a Google Mobile Ads banner and interstitial for AdsMgr's Normal ad slot. Init builds one
 * shared AdRequest, loads a top banner and hides it, loads an interstitial, and then stores the
 * completion callback. ShowInterstitial shows a loaded interstitial or starts a coroutine that
 * loads one and waits until it loads or fails. Closing either ad reports success and replaces the
 * ad object with a freshly loaded one, while load failures report false. Every result goes out as
 * AdType.Normal through a static callback.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdmobMgr
{
    private static Action<AdsMgr.AdType, bool> _adsMgrCompletionRoutine = null;

    private BannerView _bannerView;

    private InterstitialAd _interstitial;

    private AdRequest _adRequest;

    private bool _isInterstitialFailed;

    /// <summary>
    /// CreateAdRequest must run first because both loaders pass _adRequest. HideBanner runs right
    /// after RequestBanner so the banner loads but stays hidden until ShowBanner is called.
    /// </summary>
    public void Init(Action<AdsMgr.AdType, bool> completionRoutine)
    {
        CreateAdRequest();
        RequestBanner();
        HideBanner();
        RequestInterstitial();
        _adsMgrCompletionRoutine = completionRoutine;
    }

    /// <summary>
    /// Always returns true, so AdsMgr treats this network as ready at all times.
    /// </summary>
    public bool IsAvailableAd()
    {
        return true;
    }

    /// <summary>
    /// Returns true even while the interstitial is still loading. Whether the ad was shown is
    /// reported later through the callback.
    /// </summary>
    public bool ShowInterstitialAd()
    {
        ShowInterstitial();
        return true;
    }

    /// <summary>
    /// Reports a shown Normal ad through the static callback, scheduled with CoroutineMgr.While(1f,
    /// ...) on Persistent, without any SDK call.
    /// </summary>
    public static void ShowDummyAd()
    {
        Persistent.Instance.StartCoroutine(CoroutineMgr.While(1f, null, () =>
        {
            if (_adsMgrCompletionRoutine != null)
            {
                _adsMgrCompletionRoutine(AdsMgr.AdType.Normal, true);
            }
        }));
    }

    /// <summary>
    /// Needs Init to have created _bannerView first; before that this call throws
    /// NullReferenceException.
    /// </summary>
    public void ShowBanner()
    {
        _bannerView.Show();
    }

    public void HideBanner()
    {
        _bannerView.Hide();
    }

    /// <summary>
    /// When the ad is not yet loaded, LoadAd issues a new load and shows the ad once it is ready,
    /// so it can appear well after this call returns.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!_interstitial.IsLoaded())
        {
            Persistent.Instance.StartCoroutine(LoadAd());
        }
        else
        {
            _interstitial.Show();
        }
    }

    /// <summary>
    /// Checks IsLoaded once per frame and shows the ad as soon as it turns true; a failed load,
    /// already reported through the callback, ends the wait. The coroutine runs on
    /// Persistent.Instance because this class is not a MonoBehaviour.
    /// </summary>
    public IEnumerator LoadAd()
    {
        _isInterstitialFailed = false;
        _interstitial.LoadAd(_adRequest);

        while (!_interstitial.IsLoaded())
        {
            if (_isInterstitialFailed)
                yield break;
            yield return null;
        }

        _interstitial.Show();
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        _bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        // Called when an ad request has successfully loaded.
        _bannerView.AdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        _bannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        _bannerView.AdOpened += this.HandleAdOpened;
        _bannerView.AdClosing += this.HandleAdClosing;
        _bannerView.AdClosed += this.HandleAdClosed;
        _bannerView.AdLeftApplication += this.HandleAdLeftApplication;

        // Loading starts as soon as the view is created, using the shared request.
        _bannerView.LoadAd(_adRequest);
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        _interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        _interstitial.AdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        _interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is clicked.
        _interstitial.AdOpened += HandleInterstitialOpened;
        _interstitial.AdClosing += HandleInterstitialClosing;
        _interstitial.AdClosed += HandleInterstitialClosed;
        _interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        _interstitial.LoadAd(_adRequest);
    }

    /// <summary>
    /// Built once and reused for every banner and interstitial load, including the reloads after an
    /// ad closes.
    /// </summary>
    private void CreateAdRequest()
    {
        _adRequest = new AdRequest.Builder()
              .AddTestDevice("SIMULATOR")
              .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
              .AddKeyword("game")
              .SetGender(Gender.Male)
              .SetBirthday(new DateTime(1985, 1, 1))
              .TagForChildDirectedTreatment(false)
              .AddExtra("color_bg", "9B30FF")
              .Build();
    }

    #region BannerView callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {

    }

    /// <summary>
    /// A banner load failure reports the same Normal/false result as an interstitial failure, so
    /// AdsMgr cannot tell which ad failed.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (_adsMgrCompletionRoutine != null)
        {
            _adsMgrCompletionRoutine(AdsMgr.AdType.Normal, false);
        }
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {

    }

    private void HandleAdClosing(object sender, EventArgs args)
    {

    }

    /// <summary>
    /// Closing the banner counts as a completed Normal ad. The old view is destroyed, and
    /// RequestBanner creates a new one, subscribes these handlers to it and loads it.
    /// </summary>
    public void HandleAdClosed(object sender, EventArgs args)
    {
        if (_adsMgrCompletionRoutine != null)
        {
            _adsMgrCompletionRoutine(AdsMgr.AdType.Normal, true);
        }
        _bannerView.Destroy();
        RequestBanner();
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {

    }

    #endregion

    #region InterstitialAd callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {

    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        _isInterstitialFailed = true;
        if (_adsMgrCompletionRoutine != null)
        {
            _adsMgrCompletionRoutine(AdsMgr.AdType.Normal, false);
        }
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {

    }

    private void HandleInterstitialClosing(object sender, EventArgs args)
    {

    }

    /// <summary>
    /// In Google Mobile Ads an InterstitialAd object is shown only once. The old object is
    /// destroyed and a new one is loaded so the next ShowInterstitial has an ad to show.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (_adsMgrCompletionRoutine != null)
        {
            _adsMgrCompletionRoutine(AdsMgr.AdType.Normal, true);
        }
        _interstitial.Destroy();
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {

    }
    #endregion
}
