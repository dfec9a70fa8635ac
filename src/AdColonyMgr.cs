/*
 * Wraps the AdColony SDK so AdsMgr can show an interstitial from one zone and get the result
 * through a single callback. Init stores the callback and registers the configuration, request and
 * reward handlers. A show call then requests an interstitial; its arrival triggers PlayAd, and
 * either a failed request or a reward grant calls FinishAd, which always reports AdType.Video.
 * Requests go out only after configuration has reported at least one zone; before that a show
 * call reports a failure at once. The callback field is static, so the most recent Init applies
 * to every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdColonyMgr : MonoBehaviour
{
    public static string AppID = "YOUR_ADCOLONY_APP_ID";
    public static string ZoneID = "YOUR_ADCOLONY_ZONE_ID";

    /// <summary>
    /// Init must run before any show call. ConfigureAds adds handlers to the SDK's events each time
    /// it runs, so calling Init twice makes every event fire its handler twice.
    /// </summary>
    public void Init(Action<AdsMgr.AdType, bool> completionRoutine)
    {
        _adsMgrCompletionRoutine = completionRoutine;
        ConfigureAds();
    }

    /// <summary>
    /// Returns true; the outcome arrives through the completion callback, a failure at once when
    /// configuration has not reported a zone.
    /// </summary>
    public bool ShowVideoAd()
    {
        RequestAd();
        return true;
    }

    public bool ShowNormalAd()
    {
        RequestAd();
        return true;
    }

    /// <summary>
    /// Always returns true. Neither configuration nor ad readiness is checked here.
    /// </summary>
    public bool IsAvailableVideoAd()
    {
        return true;
    }

    /// <summary>
    /// Reports a shown video through the static callback, scheduled with CoroutineMgr.While(1f,
    /// ...) on Persistent's coroutine runner, without calling the SDK.
    /// </summary>
    private static void PlayDummyAd()
    {
        Persistent.Instance.StartCoroutine(CoroutineMgr.While(1f, null, () =>
        {
            if (_adsMgrCompletionRoutine != null)
            {
                _adsMgrCompletionRoutine(AdsMgr.AdType.Video, true);
            }
        }));
    }

    private void ConfigureAds()
    {
        AdColony.AppOptions appOptions = new AdColony.AppOptions();
        appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;
        AdColony.Ads.Configure(AppID, appOptions, new string[] {ZoneID});
        // Configuration counts as successful only when at least one zone comes back. A null or
        // empty list leaves _configured false, so RequestAd sends nothing and reports a failure.
        AdColony.Ads.OnConfigurationCompleted += delegate (List<AdColony.Zone> zones)
        {
            if (zones != null && zones.Count > 0)
            {
                _configured = true;
                var version = AdColony.Ads.GetSDKVersion();
            }
            else
            {
                _configured = false;
            }
        };
        // The loaded ad is stored and shown straight away, so every request ends in playback
        // rather than in a cached ad.
        AdColony.Ads.OnRequestInterstitial += delegate (AdColony.InterstitialAd ad)
        {
            _ad = ad;
            PlayAd();
        };
        AdColony.Ads.OnRequestInterstitialFailedWithZone += delegate (string zoneId)
        {
            FinishAd(false);
        };
        // The reward grant is the completion signal, and the SDK's success flag becomes the shown
        // flag passed to AdsMgr.
        AdColony.Ads.OnRewardGranted += delegate (string zoneId, bool success, string name, int amount)
        {
            FinishAd(success);
        };
    }

    private void RequestAd()
    {
        if (_configured)
        {
            AdColony.AdOptions adOptions = new AdColony.AdOptions();
            adOptions.ShowPrePopup = false;
            adOptions.ShowPostPopup = false;

            AdColony.Ads.RequestInterstitialAd(ZoneID, adOptions);
        }
        else
        {
            FinishAd(false);
        }
    }

    private void PlayAd()
    {
        if (_ad != null)
        {
            AdColony.Ads.ShowAd(_ad);
        }
        else
        {
            FinishAd(false);
        }
    }

    private void FinishAd(bool success)
    {
        if (_adsMgrCompletionRoutine != null)
        {
            _adsMgrCompletionRoutine(AdsMgr.AdType.Video, success);
        }
    }

    /// <summary>
    /// This field is static so the static dummy-ad path can reach it.
    /// </summary>
    private static Action<AdsMgr.AdType, bool> _adsMgrCompletionRoutine;

    private AdColony.InterstitialAd _ad;

    private bool _configured;
}
