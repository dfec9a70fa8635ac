using System;
using UnityEngine.Advertisements;

/// <summary>
/// Drives Unity Ads for AdsMgr's Video slot: Init starts the SDK and keeps the completion callback,
/// ShowAd shows a rewarded video when one is ready, and the video's result goes out as
/// (AdType.Video, finished) through the callback.
/// </summary>
public class UnityAdsMgr
{
    private const string GameId = "YOUR_UNITY_ADS_GAME_ID";
    private const string PlacementId = "rewardedVideo";

    private Action<AdsMgr.AdType, bool> _completion;

    public void Init(Action<AdsMgr.AdType, bool> completion)
    {
        _completion = completion;
        Advertisement.Initialize(GameId);
    }

    public bool IsAvailableAd()
    {
        return Advertisement.IsReady(PlacementId);
    }

    /// <summary>
    /// False when no video is ready; the result of a shown video comes later through the callback.
    /// </summary>
    public bool ShowAd()
    {
        if (!IsAvailableAd())
        {
            return false;
        }

        Advertisement.Show(PlacementId, new ShowOptions { resultCallback = OnShowResult });
        return true;
    }

    private void OnShowResult(ShowResult result)
    {
        if (_completion != null)
        {
            _completion(AdsMgr.AdType.Video, result == ShowResult.Finished);
        }
    }
}
