using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Common
{
    public class GamePlatformMgr
    {
        public AchievementMgr AchievementMgr = new AchievementMgr();
        public GameSaveDataMgr GameSaveDataMgr = new GameSaveDataMgr();

        // 콜백
        private static Action _firstCallback;
        private static Action _secondCallback;

        public void Terminate()
        {
        }

        /// <summary>
        /// Any exception during setup or sign-in start is swallowed, so a failure leaves the
        /// platform silently inactive.
        /// </summary>
        public void Init()
        {
            try
            {
                // Google Play Game Service 설정값 초기화
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

                // Google Play Game Service 객체 초기화
                PlayGamesPlatform.InitializeInstance(config);

                // 디버그 로그
                PlayGamesPlatform.DebugLogEnabled = true;

                // 활성화
                PlayGamesPlatform.Activate();

                // Save data and achievements are set up only after a successful sign-in, or at once
                // when already signed in.
                Login(() =>
                {
                    // 저장 데이터, 구글플레이 게임 서비스 업적
                    GameSaveDataMgr.Init();
                    AchievementMgr.Init();
                });
            }
            catch (Exception)
            {
            }
        }

        // success : 성공, finished : 실패/성공 여부 상관 없이
        public void Login(Action onSuccess, Action onFailed = null, Action onFinished = null)
        {
            if (Social.localUser.authenticated)
            {
                onSuccess();
                if (onFinished != null)
                    onFinished();
            }
            else
            {
                // 로그인
                Social.localUser.Authenticate(delegate(bool success)
                {
                    if (success)
                    {
                        // onSuccess is required; passing null throws once signed in.
                        onSuccess();
                    }
                    else
                    {
                        if (onFailed != null)
                            onFailed();
                    }

                    if (onFinished != null)
                        onFinished();
                });	
            }
        }

        private void Logout()
        {
            // 이미 로그인 되어 있다면
            if (Social.localUser.authenticated)
            {
                // 로그아웃
                ((PlayGamesPlatform)Social.Active).SignOut();
            }
        }

        public bool IsLogin()
        {
            return Social.localUser.authenticated;
        }

        public Texture2D GetProfileImage()
        {
            if (Social.localUser.authenticated)
            {
                return Social.localUser.image;
            }

            return null;
        } 

        public string GetUserName()
        {
            if (Social.localUser.authenticated)
            {
                return Social.localUser.userName;
            }

            return null;
        }

        // 업적 윈도우를 엽니다
        public void ShowAchievement()
        {
            if (!Social.localUser.authenticated)
            {
                // If not signed in, the UI opens only after sign-in succeeds; a failed sign-in
                // shows nothing.
                Login(Social.ShowAchievementsUI);
            }
            else
            {
                Social.ShowAchievementsUI();
            }
            
        }

        // 리더보드를 엽니다
        public void ShowLeaderboard()
        {
            if (!Social.localUser.authenticated)
            {
                Login(Social.ShowLeaderboardUI);
            }
            else
            {
                Social.ShowLeaderboardUI();
            }
        }
    }
}
