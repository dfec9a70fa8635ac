/*
 * Forwards screen and event logs to a GoogleAnalyticsV4 component and tracks play time. The static
 * helpers reach the live instance through Persistent.AnalyticsMgr, so that instance must exist
 * before they are called. Init starts the session and a per-frame coroutine that folds elapsed
 * time into a stay total every 60 seconds and logs the total in minutes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsMgr : MonoBehaviour
{
    public GoogleAnalyticsV4 GAv4;

    private int _stayTimeSec;
    private float _elapsedTime;

    #region Public Method
    public static void LogScreen(string log)
    {
        Persistent.AnalyticsMgr.GAv4.LogScreen(log);
    }
    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Persistent.AnalyticsMgr.GAv4.LogEvent(eventCategory, eventAction, eventLabel, value);
    }

    /// <summary>
    /// Uses integer division, so 119 seconds gives 1.
    /// </summary>
    public static int GetStayTimeMin()
    {
        return Persistent.AnalyticsMgr.GetStayTimeSec() / 60;
    }

    #endregion

    public void Init()
    {
        StartCoroutine(ReportStayTime(60));
        GAv4.StartSession();
    }

    private void OnDestroy()
    {
        GAv4.StopSession();
    }

    public int GetStayTimeSec()
    {
        return _stayTimeSec;
    }
    #region Private Method

    /// <summary>
    /// Adds Time.deltaTime each frame until the period is reached, then adds the truncated whole
    /// seconds, dropping the fraction; 60.4 seconds adds 60. Once the total reaches 60 seconds,
    /// each later period logs the total minutes.
    /// </summary>
    IEnumerator ReportStayTime(float periodSec)
    {
        var duration = periodSec;
        while (true)
        {
            if (_elapsedTime < duration)
            {
                _elapsedTime += Time.deltaTime;
            }
            else
            {
                _stayTimeSec += (int)_elapsedTime;
                if (_stayTimeSec >= 60)
                {
                    GAv4.LogEvent("User", "Stay", "Time(min)", _stayTimeSec / 60);
                }
                _elapsedTime = 0f;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Awake sets the tracking codes and bundle identifier before Init calls StartSession.
    /// </summary>
    void Awake()
    {
        GAv4.androidTrackingCode = "YOUR_ANDROID_TRACKING_CODE";
        GAv4.IOSTrackingCode = "YOUR_IOS_TRACKING_CODE";
        GAv4.bundleIdentifier = "com.lantavel.free.rb";
    }

    #endregion
}
