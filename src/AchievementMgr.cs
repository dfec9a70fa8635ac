/*
 * Caches the signed-in user's achievements by id from Social.LoadAchievements and reports progress
 * to them. ReportProgress skips achievements the cache marks completed. On iOS with Game Center it
 * adds incremental progress to the cached percentage, capped at 100, and passes the result to
 * ReportAchievement. Elsewhere it uses Play Games increments or Social.ReportProgress and reloads
 * the cache after a successful report.
 */
using GooglePlayGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchievementMgr
{
    public Action OnCompleteLoadAchievements = null;

    public Dictionary<string, IAchievement> Achievements = new Dictionary<string, IAchievement>();

    public void Init()
    {
        if (Social.localUser.authenticated)
        {
            LoadAchievements();
        }
    }
    

    /// <summary>
    /// A null or empty result keeps the previous cache and skips OnCompleteLoadAchievements.
    /// </summary>
    private void OnLoadCompleteAchievements(IAchievement[] achievements)
    {
        if (achievements == null)
        { 
            return;
        }

        if (achievements.Length != 0) 
        {
            Achievements.Clear();
            for (int i = 0; i < achievements.Length; ++i) 
            {
                Achievements.Add(achievements[i].id, achievements[i]);
            }

            OnCompleteLoadAchievements?.Invoke();
        }
    }

    private void LoadAchievements()
    {
        Social.LoadAchievements(OnLoadCompleteAchievements);            
    }

    public void ReportProgress(string achievementId, float progress, bool incremental = false)
    {
        if (IsAlreadyDone(achievementId))
        {
            return;
        }

        if (Social.Active is GameCenterPlatform && Application.platform == RuntimePlatform.IPhonePlayer) 
        {
            //IOS
            if (incremental)
            {
                if (Achievements.ContainsKey(achievementId))
                {
                    // Example: 30 cached plus 80 gives 100, not 110.
                    progress = Mathf.Min(progress + (float)Achievements[achievementId].percentCompleted, 100.0f);
                }
            }

            ReportAchievement(achievementId, progress, true);
        }
        else
        {
            //안드로이드
            Action<bool> onComplete = (success) =>
            {
                if (success) 
                {
                    LoadAchievements();
                }
            };

            if (incremental) 
            {
                // The float progress is truncated to whole steps, so 2.7 becomes 2.
                PlayGamesPlatform.Instance.IncrementAchievement(achievementId, (int)progress, onComplete);
            }
            else 
            {
                Social.ReportProgress(achievementId, progress, onComplete);
            }
        }
    }

    public void ReportScore(string leaderboardId, long score)
    {
        Action<bool> onComplete = (success) =>
        {
        };

        Social.ReportScore(score, leaderboardId, onComplete);
    }

    /// <summary>
    /// Ids not in the cache count as not done, so they are still reported.
    /// </summary>
    public bool IsAlreadyDone(string achievementId)
    { 
        if (!Achievements.ContainsKey(achievementId))
        { 
            return false;
        }
        return Achievements[achievementId].completed;
    }

    private IEnumerator CheckAchievement(Action onSuccess)
    {
        yield break;
    }

    public void ResetAchievement()
    {
    }

    public void ReportAchievement(string achievementId, float progress, bool showsCompletionBanner)
    {
    }

    public static void OnCheckAchievementSuccess()
    {
    }

    public static void OnCheckAchievementFailed()
    {
    }

    public static void OnSuccess(string achievementId)
    {
        Persistent.AchievementMgr.LoadAchievements();
    }
}
