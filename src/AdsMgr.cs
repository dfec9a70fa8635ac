/*
 * Stands between game code and the ad networks. Each network registers show and availability
 * functions into a Video list and a Normal list, and shows are tried in round-robin order. GetAd
 * decides which type can play now, gated by policy limits: minimum seconds between ads and a daily
 * count, with the last time and count stored in PlayerPrefsMgr and the count reset when the stored
 * day is before today (at Init, and at the checks and shows of a new day). Network callbacks only
 * record a result in _completeEvent; a coroutine started on each accepted show forwards that result
 * to the caller or reports a timeout. The call order is Init, then SetMediatorConfig, then GetAd
 * and ShowAd or ShowAdSync.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;


public class AdsMgr : MonoBehaviour
{
    public enum AdType
    {
        None = 0,
        Normal,
        Video
    }

    public enum AdvertisePrefsType
    {
        AdLastVideoTime,
        AdLastVideoCount,
        AdLastNormalTime,
        AdLastNormalCount,
    }

    /// <summary>
    /// Holds the first result a network reports for the current ad until WaitForAdCompletion picks
    /// it up.
    /// </summary>
    private struct AdCompleteEvent
    {
        public bool Completed;
        public AdsMgr.AdType Type;
        public bool Shown;

        public void Set(bool completed, AdsMgr.AdType adType, bool shown)
        {
            Completed = completed;
            Type = adType;
            Shown = shown;
        }

        public void Clear()
        {
            Completed = false;
            Type = AdType.None;
            Shown = false;
        }

        public bool IsCompleted()
        {
            return Completed;
        }
    }

    private readonly AdmobMgr _admobMgr = new AdmobMgr();

    private readonly UnityAdsMgr _unityAdsMgr = new UnityAdsMgr();

    /// <summary>
    /// Show and check functions are registered per network in the same order. The show lists are
    /// rotated by the index fields below, and the check lists are scanned from the front.
    /// </summary>
    private readonly List<Func<bool>> _showVideoAdList = new List<Func<bool>>();

    private readonly List<Func<bool>> _checkVideoAdList = new List<Func<bool>>();

    private readonly List<Func<bool>> _showNormalAdList = new List<Func<bool>>();

    private readonly List<Func<bool>> _checkNormalAdList = new List<Func<bool>>();

    private AdCompleteEvent _completeEvent = new AdCompleteEvent();

    /// <summary>
    /// Only one caller can wait at a time. A second ShowAd before the first completes replaces the
    /// first caller's routine.
    /// </summary>
    private static Action<AdsMgr.AdType, bool> _pluginCompletionRoutine;

    /// <summary>
    /// FinishedShowAdSync sets this flag, and the ShowAdSync loop waits on it.
    /// </summary>
    private static bool _isShowAdSyncCompleted = false;

    private static Action<AdsMgr.AdType, bool> _showAdSyncCompletionRoutine;

    private static bool _useAdsPolicy = true;

    /// <summary>
    /// Position in the show list to try first on the next show; it advances past whichever network
    /// last accepted.
    /// </summary>
    private int _showVideoAdListIndex = 0;

    private int _showNormalAdListIndex = 0;

    private DateTime _lastVideoTime;

    private ulong _totalVideoCount;

    private DateTime _lastNormalTime;

    private ulong _totalNormalCount;

    /// <summary>
    /// True from an accepted show until its completion or timeout; GetAd returns None while it is
    /// set.
    /// </summary>
    private bool _showingAd;

    /// <summary>
    /// A limit of zero means no restriction: no minimum spacing, no daily cap, or no timeout.
    /// </summary>
    private ulong _limitVideoIntervalSeconds;

    private ulong _limitVideoCount;

    private ulong _limitNormalIntervalSeconds;

    private ulong _limitNormalCount;

    private ulong _waitTimeoutSeconds;

    #region Public Method

    /// <summary>
    /// InitMediator runs first and resets the limits to zero. Video shows use UnityAdsMgr and
    /// Normal shows use AdmobMgr, each passing MediatorFinishedAd as its completion callback.
    /// </summary>
    public void Init(bool bUseVideoAd = true, bool bUseNormalAd = true)
    {
        this.InitMediator();

        if (bUseVideoAd == true)
        {
            this._unityAdsMgr.Init(this.MediatorFinishedAd);
            this.MediatorSetShowAd(this._unityAdsMgr.ShowAd, AdsMgr.AdType.Video);
            this.MediatorSetCheckAd(this._unityAdsMgr.IsAvailableAd, AdsMgr.AdType.Video);
        }

        if (bUseNormalAd == true)
        {
            this._admobMgr.Init(this.MediatorFinishedAd);
            this.MediatorSetShowAd(this._admobMgr.ShowInterstitialAd, AdsMgr.AdType.Normal);
            this.MediatorSetCheckAd(this._admobMgr.IsAvailableAd, AdsMgr.AdType.Normal);
        }
    }

    public void SetAdsPolicy(bool bEnable)
    {

    }

    public bool IsEnabledAdsPolicy()
    {
        return true;
    }

    /// <summary>
    /// Video is preferred over Normal. With policy on, a type must pass CheckAdPolicy and have at
    /// least one available network. For example, if video is still inside its interval, Normal is
    /// tried next.
    /// </summary>
    public AdsMgr.AdType GetAd(bool useAdsPolicy = true)
    {
        var outType = AdType.None;
        if (this._showingAd)
        {
            return AdType.None;
        }

        // Either the static switch or the argument turns the policy off.
        if (!_useAdsPolicy || !useAdsPolicy)
        {
            if (this.MediatorCheckAd(AdType.Video))
            {
                outType = AdType.Video;
            }
            else if (this.MediatorCheckAd(AdType.Normal))
            {
                outType = AdType.Normal;
            }
        }
        else
        {
            if (this.CheckAdPolicy(AdType.Video) && this.MediatorCheckAd(AdType.Video))
            {
                outType = AdType.Video;
            }
            else if (this.CheckAdPolicy(AdType.Normal) && this.MediatorCheckAd(AdType.Normal))
            {
                outType = AdType.Normal;
            }

        }

        return outType;
    }

    /// <summary>
    /// The caller's routine is stored before the show attempt and cleared again if no network
    /// accepts, because no completion will be reported for this call.
    /// </summary>
    public bool ShowAd(AdsMgr.AdType adType, Action<AdsMgr.AdType, bool> completionRoutine = null)
    {
        _pluginCompletionRoutine = completionRoutine;

        var isCanShow = this.MediatorShowAd(adType);
        if (isCanShow == false)
        {
            _pluginCompletionRoutine = null;

            return false;
        }
        return true;
    }

    /// <summary>
    /// Coroutine form of ShowAd. Completion goes through FinishedShowAdSync, which calls the
    /// caller's routine and then sets the flag this loop checks each frame. If no network accepts,
    /// the coroutine ends at once and completionRoutine is never called.
    /// </summary>
    public IEnumerator ShowAdSync(AdsMgr.AdType adType, Action<AdsMgr.AdType, bool> completionRoutine = null)
    {
        _isShowAdSyncCompleted = false;
        _pluginCompletionRoutine = this.FinishedShowAdSync;
        _showAdSyncCompletionRoutine = completionRoutine;

        var isCanShow = this.MediatorShowAd(adType);
        if (isCanShow == false)
        {
            _pluginCompletionRoutine = null;

            yield break;
        }

        while (true)
        {
            if (_isShowAdSyncCompleted == true)
            {
                _isShowAdSyncCompleted = false;
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Stamps the current time as the last video and stores it in the same format MediatorShowAd
    /// uses. This restarts the video interval without changing the daily count.
    /// </summary>
    public void SetLastVideoTime()
    {
        _lastVideoTime = DateTime.Now;
        PlayerPrefsMgr.SetString(AdvertisePrefsType.AdLastVideoTime.ToString(), _lastVideoTime.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public void ShowBanner()
    {
        _admobMgr.ShowBanner();
    }

    public void HideBanner()
    {
        _admobMgr.HideBanner();
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Invokes the routine once and then clears it, so a later completion cannot reach the same
    /// caller again.
    /// </summary>
    private void FinishedAd(AdsMgr.AdType adType, bool isShown)
    {
        if (_pluginCompletionRoutine != null)
        {
            _pluginCompletionRoutine(adType, isShown);
            _pluginCompletionRoutine = null;
        }
    }

    private void FinishedShowAdSync(AdsMgr.AdType adType, bool isShown)
    {
        if (_showAdSyncCompletionRoutine != null)
        {
            _showAdSyncCompletionRoutine(adType, isShown);
            _showAdSyncCompletionRoutine = null;
        }

        _isShowAdSyncCompleted = true;
    }

    /// <summary>
    /// Must run after Init, because InitMediator resets every limit to zero and would undo these
    /// values.
    /// </summary>
    public void SetMediatorConfig()
    {
        _limitVideoIntervalSeconds = (ulong)Persistent.CommonConfigData.AdVideoInterval;
        _limitVideoCount = (ulong)Persistent.CommonConfigData.AdVideoCount;
        _limitNormalIntervalSeconds = (ulong)Persistent.CommonConfigData.AdNormalInterval;
        _limitNormalCount = (ulong)Persistent.CommonConfigData.AdNormalCount;
        _waitTimeoutSeconds = (ulong)Persistent.CommonConfigData.AdTimeout;
    }
    private void InitMediator()
    {
        _completeEvent.Clear();
        _showingAd = false;

        _limitVideoIntervalSeconds = 0;
        _limitVideoCount = 0;
        _limitNormalIntervalSeconds = 0;
        _limitNormalCount = 0;

        _waitTimeoutSeconds = 0;
        // A missing key falls back to the minimum date, so the interval check passes on first run.
        // The stored "yyyy-MM-dd HH:mm:ss" text is parsed back here.
        _lastVideoTime = Convert.ToDateTime(PlayerPrefsMgr.GetString(AdvertisePrefsType.AdLastVideoTime.ToString(), "0001-01-01"));        
        _totalVideoCount = (ulong)PlayerPrefsMgr.GetInt(AdvertisePrefsType.AdLastVideoCount.ToString(), 0);
        _lastNormalTime = Convert.ToDateTime(PlayerPrefsMgr.GetString(AdvertisePrefsType.AdLastNormalTime.ToString(), "0001-01-01"));        
        _totalNormalCount = (ulong)PlayerPrefsMgr.GetInt(AdvertisePrefsType.AdLastNormalCount.ToString(), 0);

        // Resets the daily count when the stored day is earlier than today. Year, month and day
        // are compared in turn, so an earlier year, or an earlier month within the same year, also
        // triggers the reset.
        if (_lastVideoTime.Year < DateTime.Today.Year || _lastVideoTime.Month < DateTime.Today.Month || _lastVideoTime.Day < DateTime.Today.Day)
        {
            _totalVideoCount = 0;
        }

        if (_lastNormalTime.Year < DateTime.Today.Year || _lastNormalTime.Month < DateTime.Today.Month || _lastNormalTime.Day < DateTime.Today.Day)
        {
            _totalNormalCount = 0;
        }
    }

    private void MediatorSetShowAd(Func<bool> function, AdsMgr.AdType adType)
    {
        if (adType == AdType.Video)
        {
            _showVideoAdList.Add(function);
        }
        else if (adType == AdType.Normal)
        {
            _showNormalAdList.Add(function);
        }
        else
        {

        }
    }

    private void MediatorSetCheckAd(Func<bool> function, AdsMgr.AdType adType)
    {
        if (adType == AdType.Video)
        {
            _checkVideoAdList.Add(function);
        }
        else if (adType == AdType.Normal)
        {
            _checkNormalAdList.Add(function);
        }
        else
        {

        }
    }

    /// <summary>
    /// Clearing _completeEvent first drops any late result from the previous ad. Rotation example:
    /// with three networks and index 1, the order tried is 1, 2, 0; if network 2 accepts, the next
    /// index becomes 0.
    /// </summary>
    private bool MediatorShowAd(AdsMgr.AdType adType)
    {
        _completeEvent.Clear();
        _showingAd = false;

        List<Func<bool>> adList = null;
        int adListIndex = 0;
        if (adType == AdType.Video)
        {
            adList = _showVideoAdList;
            adListIndex = _showVideoAdListIndex;
        }
        else if (adType == AdType.Normal)
        {
            adList = _showNormalAdList;
            adListIndex = _showNormalAdListIndex;
        }
        else
        {
            return false;
        }

        for (var show = 0; show < adList.Count; ++show)
        {
            var showIndex = (show + adListIndex) % adList.Count;
            var showController = adList[showIndex];
            var isShow = showController();
            if (isShow == true)
            {
                // The time and count are updated and persisted as soon as a network accepts,
                // before the ad completes. The policy therefore counts accepted shows even if the
                // user never finishes them.
                var showTime = DateTime.Now;
                var totalAdCount = (ulong)0;
                _showingAd = true;

                if (adType == AdType.Video)
                {
                    _showVideoAdListIndex = (showIndex + 1) % adList.Count;
                    // The daily count starts again on the first show of a new day.
                    if (_lastVideoTime.Date < showTime.Date)
                        _totalVideoCount = 0;
                    _lastVideoTime = showTime;
                    totalAdCount = ++_totalVideoCount;
                    
                    PlayerPrefsMgr.SetString(AdvertisePrefsType.AdLastVideoTime.ToString(), showTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    PlayerPrefsMgr.SetInt(AdvertisePrefsType.AdLastVideoCount.ToString(), (int)totalAdCount);
                }
                else if (adType == AdType.Normal)
                {
                    _showNormalAdListIndex = (showIndex + 1) % adList.Count;
                    if (_lastNormalTime.Date < showTime.Date)
                        _totalNormalCount = 0;
                    _lastNormalTime = showTime;
                    totalAdCount = ++_totalNormalCount;
                    
                    PlayerPrefsMgr.SetString(AdvertisePrefsType.AdLastNormalTime.ToString(), showTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    PlayerPrefsMgr.SetInt(AdvertisePrefsType.AdLastNormalCount.ToString(), (int)totalAdCount);
                }

                // The timeout comes from SetMediatorConfig, and a value of 0 waits until a network
                // reports.
                StartCoroutine(WaitForAdCompletion(_waitTimeoutSeconds));
                return true;
            }
        }
        // Reached when the list is empty or every network declined; the failure is logged with the
        // stay time in minutes as the value.
        AnalyticsMgr.LogEvent("AdBox", "Fail", "ShowAd", AnalyticsMgr.GetStayTimeMin());
        return false;
    }

    /// <summary>
    /// The first network that reports available is enough. An empty list returns false and logs a
    /// CheckAd failure.
    /// </summary>
    private bool MediatorCheckAd(AdsMgr.AdType adType)
    {
        List<Func<bool>> adList = null;
        if (adType == AdsMgr.AdType.Video)
        {
            adList = _checkVideoAdList;
        }
        else if (adType == AdType.Normal)
        {
            adList = _checkNormalAdList;
        }
        else
        {
            return false;
        }

        for (int i = 0; i < adList.Count; ++i)
        {
            Func<bool> checkController = adList[i];
            var isCheck = checkController();
            if (isCheck == true)
            {
                return true;
            }
        }
        AnalyticsMgr.LogEvent("AdBox", "Fail", "CheckAd", AnalyticsMgr.GetStayTimeMin());
        return false;
    }

    /// <summary>
    /// Worked example: with an interval of 180 and the last ad 100 seconds ago, 100 &lt; 180
    /// returns false. With a daily limit of 5 and 5 already shown, it also returns false, while a
    /// limit of 0 never blocks. The last check rejects a stored time later than now, such as after
    /// the device clock was set back.
    /// </summary>
    private bool CheckAdPolicy(AdsMgr.AdType adType)
    {
        var now = DateTime.Now;
        var lastDate = (adType == AdType.Video) ? _lastVideoTime : _lastNormalTime;
        // A count from an earlier day no longer counts, also in a session open across midnight.
        var totalCount = (lastDate.Date < now.Date) ? 0 : ((adType == AdType.Video) ? _totalVideoCount : _totalNormalCount);
        var limitCount = (adType == AdType.Video) ? _limitVideoCount : _limitNormalCount;
        var limitIntervalSeconds = (adType == AdType.Video) ? _limitVideoIntervalSeconds : _limitNormalIntervalSeconds;

        if ((ulong)(now - (lastDate)).TotalSeconds < limitIntervalSeconds)
        {
            return false;
        }

        if ((totalCount >= limitCount) && limitCount != 0)
        {
            return false;
        }

        if (0 > DateTime.Compare(now, lastDate))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The first report wins, and later reports are ignored until the event is cleared by a new
    /// show or by the waiting coroutine.
    /// </summary>
    private void MediatorFinishedAd(AdsMgr.AdType adType, bool shown)
    {
        if (_completeEvent.IsCompleted())
        {
            return;
        }

        _completeEvent.Set(true, adType, shown);
    }

    /// <summary>
    /// Checks between waits on CoroutineMgr.While(1f, ...), using whole elapsed seconds. With
    /// limitSeconds 30, the caller receives None and false once 30 seconds have passed with no
    /// report. Both exits clear _showingAd so GetAd can offer ads again.
    /// </summary>
    private IEnumerator WaitForAdCompletion(ulong limitSeconds)
    {
        var startDate = DateTime.Now;
        while (true)
        {
            if (_completeEvent.IsCompleted())
            {
                FinishedAd(_completeEvent.Type, _completeEvent.Shown);
                _completeEvent.Clear();
                _showingAd = false;

                yield break;
            }

            var completeTime = DateTime.Now - startDate;
            if ((ulong)completeTime.TotalSeconds >= limitSeconds
                && limitSeconds != 0)
            {
                FinishedAd(AdType.None, false);
                _completeEvent.Clear();
                _showingAd = false;

                yield break;
            }

            yield return StartCoroutine(CoroutineMgr.While(1f, null, null, null, false));
        }
    }

    #endregion
}
