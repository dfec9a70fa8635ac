/*
 * Boots the app at the title screen and loads the data a player needs: app config and version
 * check, data tables, game settings, the terms agreement, then login. The next button stays
 * disabled until login's callback enables it. After login the first default map is built as a
 * backdrop and the title sounds are loaded. The first sound plays as background music. Pressing
 * next resets the game state and moves to the lobby.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DataClass;
using Common;

namespace RB
{
    public class TitleScene : RBBaseScene
    {
        public Button NextSceneButton = null;
        public Text VersionText = null;

        public Transform MapRoot = null;

        /// <summary>
        /// The button starts disabled; only the login callback in Init turns it on.
        /// </summary>
        protected override void PreAwake()
        {
            AnalyticsMgr.LogScreen("TitleScene");
            NextSceneButton.interactable = false;
        }

        protected override void PostAwake()
        {
        }

        public override string GetSceneType()
        {
            return SceneType.TitleScene.ToString();
        }

        public override IEnumerator Loading()
        {
            Persistent.LoadingMgr.StartLoading();
            yield return StartCoroutine(Init());
            Persistent.LoadingMgr.EndLoading();
        }

        #region init
        private IEnumerator Init()
        {
            Persistent.LoadingMgr.SetSpinnerText("UI_Initializing");

            // 버전 체크
            yield return Persistent.Instance.InitAppConfig();
            yield return Persistent.Instance.CheckAppVersion();

            // 게임 데이터 로드 (version을 체크해서 강제 종료 되서는 안된다. 데이터 없음은 강제 종료이다)
            GameMgr.DataMgr.LoadDataTables(Persistent.Instance.UseRawData);
            VersionText.text = Persistent.AppVersionMgr.GetVersionString();
            // The asset version is logged as an integer value.
            AnalyticsMgr.LogEvent("App", "Version", Persistent.AppVersionMgr.GetClientVersion(), System.Convert.ToInt32(Persistent.AppVersionMgr.AssetVersion));

            // 게임 설정
            GameMgr.Instance.Init();

            // Login waits until the terms have been agreed, unless they were already agreed.
            yield return ShowTermsPopup();

            // 로그인 하면서 계정 데이터 로드
            yield return GameMgr.AccountMgr.Login(delegate { NextSceneButton.interactable = true; });

            // The backdrop is the first entry in the configured default map ids.
            MapData mapData = GameMgr.DataMgr.MapDataMgr.GetData(GameMgr.ClientConfigData.DefaultMapIds[0]);
            yield return CreateMap(mapData);

            // 씬 사운드 로드
            SceneData sceneData = GameMgr.DataMgr.SceneDataMgr.GetData(GetSceneType());
            if (sceneData.SoundKeys != null)
            {
                for (int i = 0; i < sceneData.SoundKeys.Length; ++i)
                {
                    yield return StartCoroutine(Persistent.SoundMgr.Load(sceneData.SoundKeys[i]));
                }
                if (0 < sceneData.SoundKeys.Length)
                {
                    Persistent.SoundMgr.PlayBgm(sceneData.SoundKeys[0]);
                }
            }
        }

        /// <summary>
        /// Skips at once when the agreement preference is already set. Otherwise it waits a frame,
        /// opens a terms popup that cannot be cancelled, and blocks until that popup reports
        /// agreement.
        /// </summary>
        public IEnumerator ShowTermsPopup()
        {
            bool isAgreed = PlayerPrefsMgr.GetBool(AccountMgr.AccountPrefsType.Agreement.ToString(), false);
            if (isAgreed)
                yield break;

            yield return null;

            var obj = ResourceMgr.LoadPrefab("Prefab/UI/TermsPopup");
            var popup = obj.GetComponent<AgreementPopup>();

            popup.Init();
            popup.SetProperty(BasePopup.PopupProperty.CanNotCancel);
            popup.PopUp();

            while (!popup.IsAgreed)
            {
                yield return null;
            }
        }
        #endregion

        private void Update()
        {
            RabbitObjectMgr.ManagedUpdate();
        }

        #region transition
        /// <summary>
        /// Resets the game state before leaving for the lobby.
        /// </summary>
        public override void NextScene()
        {
            GameMgr.SetGameState(GameMgr.GameState.None);

            EndTransition(delegate
            {
                Persistent.SceneMgr.MoveScene(SceneType.LobbyScene.ToString(), SceneChangeType.Normal, true);
            });
        }
        #endregion

        /// <summary>
        /// Sets the map root before building so the map is placed under this scene; start points
        /// are hidden and dynamic objects get no callback.
        /// </summary>
        private IEnumerator CreateMap(MapData mapData)
        {
            // 분리한 맵로드 함수에서 메인씬의 맵 루트를 받기 위해
            RabbitObjectMgr.MapRoot = MapRoot;

            yield return RabbitObjectMgr.CreateMap(mapData,
                delegate (RabbitObject baseObj)
                {
                    if (baseObj.GetSubType() == StaticObject.StaticType.StartPoint.ToString())
                    {
                        baseObj.GameObject.SetActive(false);
                    }
                }, 
                null);

            // Sets the game to play so the backdrop map runs.
            Mediator.Play();
        }
    }
}
