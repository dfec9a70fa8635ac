/*
 * Runs one play of a map: it loads the map, spawns the player and gold, plays the intro camera
 * into live play, counts time, steps, carrots and gold, and ends the run as a clear, death or
 * give-up. Loading runs Init, which builds the map before the player, because the player starts on
 * the tile index found while building. UI setup waits until carrots are counted. When the start
 * camera finishes, SwitchCamera hands off through the perspective switch to GameStart. The
 * counters are stored CryptMgr-encoded and decoded only to change or show them. StageClear stops
 * every behaviour, logs the result, and shows the clear or dead panel once recording has stopped;
 * retrying or leaving reloads a scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DataClass;
using Common;
using Random = UnityEngine.Random;


namespace RB
{
    public class RabbitScene : RBBaseScene
    {
        /// <summary>
        /// Filled in Init from the scene data table by scene type; GameStart later plays its first
        /// sound key as background music.
        /// </summary>
        public SceneData SceneData = default;

        //맵
        public Transform MapRoot = null; //맵 상위 다른 변환을 그룹화 하기 위해 사용
        /// <summary>
        /// Assigned while the map is built, when a static object of the Nest subtype is met.
        /// </summary>
        public RabbitObject Nest = null; // 둥지

        /// <summary>
        /// Tile index of the map's StartPoint object, recorded during CreateMap and passed to
        /// Player.Init in CreatePlayer, so the map must be built first; it stays 0 if the map has
        /// no StartPoint.
        /// </summary>
        private int _startIndex;

        // 플레이어
        public Player Player = null;

        // 카메라
        public Camera MainCamera = null;
        public Camera InGameUICamera = null;
        public FollowCamera FollowCamera = null;
        public RailNodeCamera StartCamera = null;
        public PerspectiveSwitcher PerspectiveSwitcher = null;
        public MatrixBlender MatrixBlender = null;



        [Header("UI")]
        // 게임 UI
        public ActiveStateToggler GameUIPanel = null;

        public GameObject TopUI = null;
        public GameObject ActionPad = null;

        // 우측 상단 UI
        public MapTitle MapTitle = null;
        public Text TimeText = null;
        public Text StepsCountText = null;
        public Text GoldText = null;
        public Image BlindStateImage = null;

        // 좌측 상단 UI
        public Text CarrotCountText = null;
        public ActiveStateToggler NestIcon = null;
        public ActiveStateToggler CarrotIcon = null;
        public ActiveStateToggler TimeIcon = null;
        public ActiveStateToggler ShoeIcon = null;
        public ActiveStateToggler GoldIcon = null;

        public GameObject ResultPanel = null;
        // 클리어시
        public ClearPanel ClearPanel = null;
        public GameObject ClearLogo = null;

        // 데드시
        public GameObject DeadPanel = null;
        public GameObject DeadLogo = null;

        // 녹화 팝업
        public BasePopup EveryplayPopup = null;
        public RawImage EveryplayThumbnail = null;

        public MenuDetailPopup MenuPopup = null;
        public OptionDetailPopup OptionPopup = null;

        public enum ClearState
        {
            Clear = 0,
            Dead,
            GiveUp,
        }

        public Button RetryButton = null;
        public Button PauseButton = null;
        public Button HomeButton = null;
        public Button ShareButton = null;

        // 광고
        public BasePopup NextButtonPopup = null;
        public Button NextButton = null;

        // 런타임 딜링 조작을 위한 암호화된 현재 데이터
        public int StepsCount = 0;
        /// <summary>
        /// CarrotCount starts as a plain count raised once per carrot while the map is built;
        /// InitUI shows that number and then encodes it, and from then on all three counters hold
        /// CryptMgr-encoded values.
        /// </summary>
        public int CarrotCount = 0;
        public int Gold = 0;

        // 캐시
        protected long RunningTime = CryptMgr.Encode(0); // 현재 맵에서 플레이어가 보낸 시간 (밀리세컨드)
        private float _runningTimeRest; // the part of a millisecond not yet added to RunningTime
        private string _skinName = "Unknown";

        // 현재 씬의 동적 오브젝트 (월드 오브젝트중 움직이는 오브젝트)
        public List<DynamicObject> DynamicObjects = new List<DynamicObject>();

        // 현재 씬의 정적 오브젝트
        public List<StaticObject> StaticObjects = new List<StaticObject>();

        /// <summary>
        /// Reused buffers that each update clears, refills digit by digit and writes into its Text.
        /// </summary>
        private readonly SpeedString _timeString = new SpeedString(8);
        private readonly SpeedString _stepString = new SpeedString(3);

        /// <summary>
        /// With the state at None, Update neither ticks the timer nor updates map objects until
        /// GameStart puts the game into play.
        /// </summary>
        protected override void PreAwake()
        {
            GameMgr.SetGameState(GameMgr.GameState.None);
        }

        protected override void PostAwake()
        {
        }

        public override string GetSceneType()
        {
            return SceneType.RabbitScene.ToString();
        }

        /// <summary>
        /// Keeps the loading screen up for the whole of Init, including map building and sound
        /// loading.
        /// </summary>
        public override IEnumerator Loading()
        {
            Persistent.LoadingMgr.StartLoading();
            yield return Init();
            Persistent.LoadingMgr.EndLoading();
        }

        #region transition
        public override void PrevScene()
        {
            // Logs before StageClear so the time sent is the one at the moment of giving up. A
            // cleared run is not given up.
            if (GameMgr.GetGameState() != GameMgr.GameState.Clear)
                AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "GiveUp(Home)", _skinName, (int)CryptMgr.Decode(RunningTime) / 1000);
            StageClear(ClearState.GiveUp);

            // The scene change waits for the end transition; StageClear with GiveUp has already
            // stopped recording and shows no result panel.
            EndTransition(delegate
            {
                Persistent.SceneMgr.MoveScene(SceneType.LobbyScene.ToString(), SceneChangeType.Normal, true);
            });
        }

        /// <summary>
        /// Empties the scene's object lists when the scene ends.
        /// </summary>
        protected override void Terminate()
        {
            DynamicObjects.Clear();
            StaticObjects.Clear();
        }
        #endregion
        /// <summary>
        /// Routed through Pause, which does nothing unless the game is currently in play.
        /// </summary>
        private void OnApplicationPause()
        {
            Pause();
        }

        #region init
        /// <summary>
        /// Order matters: CreateMap finds the start index and counts carrots, CreatePlayer needs
        /// that index, and GenerateGold and InitUI need the built tiles and the final carrot count.
        /// </summary>
        private IEnumerator Init()
        {
            Mediator.RabbitScene = this;
            RabbitObjectMgr.MapRoot = MapRoot;
            yield return CreateMap();
            yield return CreatePlayer();
            GenerateGold();
            InitUI();
            SceneData = GameMgr.DataMgr.SceneDataMgr.GetData(GetSceneType());
            // 인게임 소리 로드
            if (SceneData.SoundKeys != null && 0 < SceneData.SoundKeys.Length)
            {
                // Each sound key is loaded in turn, so the last key has finished loading before
                // the camera starts.
                for (int i = 0; i < SceneData.SoundKeys.Length; ++i)
                {
                    yield return Persistent.SoundMgr.Load(SceneData.SoundKeys[i]);
                }
            }
            // The start camera runs on its own from here; its finish leads to GameStart, which
            // relies on SceneData already being set above.
            InitCamera();
            // Recording runs alongside the intro and waits for play to begin before it takes a
            // thumbnail.
            StartCoroutine(StartRecording());
        }
        #endregion

        /// <summary>
        /// The timer stops once the player is dead, but map objects keep updating while the game
        /// state is still Play.
        /// </summary>
        private void Update()
        {
            if (GameMgr.IsPlay())
            {
                if (!Player.PlayerObject.HasFlag(StateFlag.Dead))
                {
                    UpdateTimeText(); // 시간 업데이트
                }
                RabbitObjectMgr.ManagedUpdate();
            }
        }

        /// <summary>
        /// The follow camera moves in LateUpdate, after objects have moved during Update.
        /// </summary>
        private void LateUpdate()
        {
            FollowCamera.ManagedUpdate();
        }

        /// <summary>
        /// Called once, when the perspective switch finishes. The toggles rely on InitCamera having
        /// left the main camera in perspective and the follow camera disabled, so after this the
        /// camera is orthographic and the follow camera runs.
        /// </summary>
        private void GameStart()
        {
            MainCamera.orthographic = !MainCamera.orthographic;
            FollowCamera.enabled = !FollowCamera.enabled;
            FollowCamera.Init(Player.PlayerObject.Coordinate);
            FollowCamera.FollowTarget(Player.PlayerObject, false);

            // Each icon's active state is flipped, so this must run only once per load.
            CarrotIcon.ToggleActive();
            TimeIcon.ToggleActive();
            ShoeIcon.ToggleActive();
            GoldIcon.ToggleActive();

            CarrotCountText.gameObject.SetActive(true);
            TimeText.gameObject.SetActive(true);
            StepsCountText.gameObject.SetActive(true);
            GoldText.gameObject.SetActive(true);
            SetInteractableBottomUI(true);

            MapTitle.FadeIn();

            Mediator.Play(); // Play로 상태 돌리기

            // Expects at least one sound key in the scene data.
            Persistent.SoundMgr.PlayBgm(SceneData.SoundKeys[0]);
        }

        /// <summary>
        /// Live map objects also have any Animation component stopped; dead objects and the player
        /// only have their behaviours stopped.
        /// </summary>
        private void StopAllBehaviour()
        {
            foreach (KeyValuePair<int, RabbitObject> baseObject in RabbitObjectMgr.MapObjects)
            {
                Animation objAnim = baseObject.Value.GameObject.GetComponent<Animation>();
                if (objAnim)
                {
                    objAnim.Stop();
                }
                baseObject.Value.StopAllBehaviour();
            }

            foreach (KeyValuePair<int, RabbitObject> baseObject in RabbitObjectMgr.DeadObjects)
            {
                baseObject.Value.StopAllBehaviour();
            }

            Player.PlayerObject.StopAllBehaviour();
        }

        /// <summary>
        /// A run already in the Clear state ignores further calls. Dead and GiveUp set the state to
        /// None, so Update stops ticking the timer and objects.
        /// </summary>
        public void StageClear(ClearState state)
        {
            if (GameMgr.GetGameState() == GameMgr.GameState.Clear)
                return;

            if (state == ClearState.Clear)
                GameMgr.SetGameState(GameMgr.GameState.Clear);
            else
                GameMgr.SetGameState(GameMgr.GameState.None);

            StopAllBehaviour();

            // Stops the coroutines running on Persistent.Instance; the coroutines started below
            // run on this scene.
            Persistent.Instance.StopAllCoroutines();
            FollowCamera.enabled = false;

            // Whole seconds for analytics, truncated: 65,432 ms gives 65.
            int recordSecond = (int)CryptMgr.Decode(RunningTime) / 1000;

            switch (state)
            {
                case ClearState.Clear:
                    SetInteractableBottomUI(false);
                    HomeButton.gameObject.SetActive(true);
                    PauseButton.gameObject.SetActive(false);
                    AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Clear", _skinName, recordSecond);
                    break;
                case ClearState.Dead:
                    AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Dead", _skinName, recordSecond);
                    break;
                // A give-up stops recording at once and returns without showing any panel; the
                // caller then changes scene.
                case ClearState.GiveUp:
                    Everyplay.StopRecording();
                    return;
                default:
                    break;
            }

            // This callback runs after StopRecording's 0.3 second wait and after recording has
            // stopped, so the result panel only shows then.
            StartCoroutine(StopRecording(delegate
            {
                ResultPanel.SetActive(true);

                switch (state)
                {
                    case ClearState.Clear:
                        GameUIPanel.ToggleActive();
                        ClearPanel.gameObject.SetActive(true);
                        ClearLogo.SetActive(true);
                        ProcessResult();
                        break;
                    case ClearState.Dead:
                        ActionPad.SetActive(false);
                        DeadPanel.SetActive(true);
                        DeadLogo.SetActive(true);
                        SetInteractableBottomUI(true);
                        // A dead run is shown in grayscale through the main camera's Grayscale
                        // component.
                        MainCamera.GetComponent<Grayscale>().enabled = true;
                        Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_DEAD", 1, true);
                        break;
                    default:
                        break;
                }

                StartCoroutine(EveryplayPopupProcess());
            }));
        }

        #region recording
        /// <summary>
        /// Opens the recording popup only when the recording option is on.
        /// </summary>
        public IEnumerator EveryplayPopupProcess()
        {
            // 클리어 아이콘 팝업보자마자 녹화가 종료되어, 0.1 딜레이 준다.
            yield return StartCoroutine(CoroutineMgr.While(0.1f, null));

            if (OptionMgr.IsEveryplayRec)
            {
                EveryplayPopup.PopUp();
            }
        }
        #endregion

        /// <summary>
        /// Goes through a coroutine so that the pause happens after the next physics step.
        /// </summary>
        public void Pause()
        {
            StartCoroutine(PauseProcess());
        }

        /// <summary>
        /// Works as a toggle, so Pause and Resume must each call it once. A kinematic body gets
        /// back the velocities saved on its object and becomes dynamic. A dynamic body first has
        /// its velocities saved on the object and is then frozen as kinematic. Inactive dead
        /// objects and those without a Rigidbody are skipped.
        /// </summary>
        public void TogglePhysics()
        {
            foreach (KeyValuePair<int, RabbitObject> baseObject in RabbitObjectMgr.DeadObjects)
            {
                var deadObject = baseObject.Value;
                if (deadObject.IsActive())
                {
                    var rigidbody = deadObject.Rigidbody;
                    if (rigidbody)
                    {
                        if (rigidbody.isKinematic)
                        {
                            rigidbody.velocity = deadObject.Velocity;
                            rigidbody.angularVelocity = deadObject.GetAngularVelocity();
                        }
                        else
                        {
                            deadObject.SetVelocity(rigidbody.velocity);
                            deadObject.SetAngularVelocity(rigidbody.angularVelocity);
                        }
                        rigidbody.isKinematic = !rigidbody.isKinematic;
                    }
                }
            }
        }

        // 게임을 다시 시작?!?! 
        public void Resume()
        {
            // Registered in InitUI as the menu popup's cancel listener, so closing the menu undoes
            // what PauseProcess did.
            TogglePhysics();
            Persistent.SoundMgr.Resume();
            GameMgr.SetGameState(GameMgr.GameState.Play);
        }

        /// <summary>
        /// Only a game in play can be paused.
        /// </summary>
        private IEnumerator PauseProcess()
        {
            if (!GameMgr.IsPlay())
                yield break;

            // Waits for the physics step, so the velocities TogglePhysics saves come from a
            // finished step.
            yield return new WaitForFixedUpdate();

            // A second pause asked for before that step finds the game already paused here.
            if (!GameMgr.IsPlay())
                yield break;

            GameMgr.SetGameState(GameMgr.GameState.Pause);
            Persistent.SoundMgr.Pause();
            Persistent.SoundMgr.Play2D("FX_Pause");
            TogglePhysics();

            MenuPopup.OnOpen();
        }

        /// <summary>
        /// After a clear, a retry reloads through GameStartRequest, which also rolls new gold for
        /// the map. Otherwise the run is given up, and the scene reloads keeping the gold count
        /// already in Mediator.GoldSpawn.
        /// </summary>
        public void Retry()
        {
            if (GameMgr.GetGameState() == GameMgr.GameState.Clear)
            {
                AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Play(Retry)", _skinName, (int)CryptMgr.Decode(RunningTime) / 1000);
                GameStartRequest();
            }
            else
            {
                AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "GiveUp(Retry)", _skinName, (int)CryptMgr.Decode(RunningTime) / 1000);
                StageClear(ClearState.GiveUp);

                EndTransition(delegate
                {
                    Persistent.SceneMgr.MoveScene(SceneType.RabbitScene.ToString(), SceneChangeType.Normal, true);
                });
            }
        }
        /// <summary>
        /// Moves the account to the map after Mediator.LastMapData, which CreateMap set for this
        /// run, then reloads the scene on it.
        /// </summary>
        public void NextStage()
        {
            int recordSecond = (int)(CryptMgr.Decode(RunningTime) / 1000);
            // 먼저 로깅부터
            AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Play(Next)", _skinName, recordSecond);

            GameMgr.AccountMgr.SetCurrentMapId(Mediator.LastMapData.NextMapId);
            GameStartRequest();
        }

        /// <summary>
        /// Gold for the coming map is rolled here, before the reload; GenerateGold in the new scene
        /// spawns Mediator.GoldSpawn pieces.
        /// </summary>
        private void GameStartRequest()
        {
            // 새 맵에 대한 골드를 정해준다.
            MapData mapData = GameMgr.DataMgr.MapDataMgr.GetData(GameMgr.AccountMgr.GetCurrentMapId());
            Mediator.GoldSpawn = MapProperty.GenerateGoldLocal(mapData);

            EndTransition(delegate
            {
                Persistent.SceneMgr.MoveScene(SceneType.RabbitScene.ToString(), SceneChangeType.Normal, true);
            });
        }



        #region stage
        /// <summary>
        /// The camera switches into its dead-player mode and the Player component stops, while
        /// GameOver plays out the death over time.
        /// </summary>
        public void PlayerDead()
        {
            FollowCamera.FollowTarget(Player.PlayerObject, true);
            Player.PlayerObject.StopComponent("Player");
            StartCoroutine(GameOver());
        }

        /// <summary>
        /// True only when the next map id exists, its row has a nonzero ID, and it is not a map
        /// that is both marked Locked and still locked on the account.
        /// </summary>
        public bool IsNextMapAvailable()
        {
            if (GameMgr.DataMgr.MapDataMgr.IsExist(Mediator.LastMapData.NextMapId))
            {
                MapData nextMapData = GameMgr.DataMgr.MapDataMgr.GetData(Mediator.LastMapData.NextMapId);
                if (nextMapData.ID != 0)
                {
                    // 다음 맵이 startLocked고 unlock되어 있는지
                    if (nextMapData.Locked && GameMgr.AccountMgr.IsLocked(nextMapData.ID))
                        return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Timeline in TimeMgr delta time: after 0.2 s the sound stops and the death effect plays,
        /// and at 3 s the run ends as Dead. The camera culls objects every frame until then.
        /// </summary>
        private IEnumerator GameOver()
        {
            PauseButton.gameObject.SetActive(false);
            HomeButton.gameObject.SetActive(true);

            float elapsedTime = 0;
            while (elapsedTime < 0.2f)
            {
                FollowCamera.CullingObject();
                elapsedTime += TimeMgr.GetTimeDelta();
                yield return null;
            }
            Persistent.SoundMgr.Stop();
            Persistent.SoundMgr.Play2D("FX_Dead");

            while (elapsedTime < 3)
            {
                FollowCamera.CullingObject();
                elapsedTime += TimeMgr.GetTimeDelta();
                yield return null;
            }
            StageClear(ClearState.Dead);
        }
        #endregion

        /// <summary>
        /// Builds this run's record, grants rewards, saves the account, reports achievements, and
        /// passes everything to the clear panel.
        /// </summary>
        private void ProcessResult()
        {
            int runningTime = (int)CryptMgr.Decode(RunningTime);
            int stepsCount = CryptMgr.Decode(StepsCount);
            int gold = CryptMgr.Decode(Gold);

            UserMapData currentData = new UserMapData
            {
                MapId = GameMgr.AccountMgr.GetCurrentMapId()
            };
            currentData.BestRecordMs = runningTime;
            currentData.ClearSteps = stepsCount;
            // 클리어 기록 초과해서 왔는지 확인
            currentData.IsMissionClear = runningTime <= GameMgr.DataMgr.MapDataMgr.GetData(currentData.MapId).MissionRecordMs;

            List<RewardResult> rewards = new List<RewardResult>();
            // These flags are read from the account before anything below updates it, so first
            // clear, old mission state and new mission state describe the account as it was before
            // this run.
            bool isFirstClear = !GameMgr.AccountMgr.IsClear(currentData.MapId);
            bool isLastMissionClear = GameMgr.AccountMgr.IsMissionClear(currentData.MapId);
            bool isNewMissionClear = !isLastMissionClear && currentData.IsMissionClear;
            bool isNewRecord = false;

            if (isFirstClear)
            {                
                // 첫 클리어
                rewards.Add(RewardMgr.RandomReward("InGame", "Clear"));
                // 첫 클리어 보상
                MapData mapData = GameMgr.DataMgr.MapDataMgr.GetData(currentData.MapId);
                // The map's own first-clear reward is added only if its reward id exists in the
                // reward table.
                if (GameMgr.DataMgr.RewardDataMgr.IsExist(mapData.RewardId))
                    rewards.Add(RewardMgr.Reward(mapData.RewardId, 660001));

                if (currentData.IsMissionClear)
                {
                    rewards.Add(RewardMgr.RandomReward("InGame", "MissionAccomplished"));
                }

                isNewRecord = true; // 첫 클리어 일때 신기록 팝업 계속 띄우기!

                // On a first clear the record is stored whatever the time.
                GameMgr.AccountMgr.UpdateMapData(currentData);
            }
            else
            {
                // 미션 클리어 이력이 없고 도둑놈이 미션을 클리어한 경우
                if (isNewMissionClear)
                {
                    rewards.Add(RewardMgr.RandomReward("InGame", "MissionAccomplished"));
                }

                // (클리어 타임 체크)
                isNewRecord = runningTime < GameMgr.AccountMgr.GetBestRecordMs(currentData.MapId);
                if (isNewRecord)
                {
                    GameMgr.AccountMgr.UpdateMapData(currentData);
                }
            }

            // 골드 획득
            if (0 < gold)
            {
                GameMgr.AccountMgr.AddGold(gold);
                AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Get", "Gold", gold);
            }

            if (0 < rewards.Count)
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    // 미션 클리어만 한 경우 0이 들어갈수 있음
                    if (rewards[i].ItemId == 0)
                        continue;

                    GameMgr.RewardMgr.AddReward(rewards[i]);
                }
            }

            // Saved once, after the map record, gold and rewards have all been applied.
            GameMgr.AccountMgr.SaveLocalAccountData();

            if (isFirstClear)
            {
                Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_FIRST_CLEAR", 100, false); // 초보자 도둑
                Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_CLEAR_COUNT", 2, true);  // 초보자 도둑놈
            }

            if (currentData.IsMissionClear)
            {
                Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_MISSION_CLEAR", 100, false); // 클리어 미션
                AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Mission", _skinName, runningTime / 1000);
            }

            // Asks the ads manager for its next ad and records whether it is a video, for the
            // clear panel.
            bool isNowShowAd = Persistent.AdsMgr.GetAd(true) == AdsMgr.AdType.Video;

            // The clear panel gets the old mission state so it can tell an earlier mission clear
            // from a new one.
            ClearPanel.SetClearData(currentData, isLastMissionClear, gold);
            StartCoroutine(ClearPanel.ProcessClearPanel(isNewRecord, isNewMissionClear, isNowShowAd));
        }

        #region Init Functions
        /// <summary>
        /// Records the map for later use by NextStage and IsNextMapAvailable, logs the play with
        /// the skin's grade, and sorts the built objects into this scene's lists.
        /// </summary>
        private IEnumerator CreateMap()
        {
            MapData mapData = RBUtil.GetCurrentMapData();
            Mediator.LastMapData = mapData;

            MapTitle.SetMapName(mapData);

            SkinData skinData = RBUtil.GetCurrentSkinData();
            ObjectData objData = GameMgr.DataMgr.ObjectDataMgr.GetData(skinData.ObjectId);
            _skinName = objData.ResourceName;
            AnalyticsMgr.LogEvent(MapTitle.GetMapName(), "Play", _skinName, skinData.Grade);

            // The first callback handles static objects and the second dynamic ones; objects
            // without the matching component are not listed.
            yield return RabbitObjectMgr.CreateMap(mapData,
                delegate (RabbitObject baseObj)
                {
                    StaticObject staticObject = baseObj.GameObject.GetComponent<StaticObject>();
                    if (staticObject)
                    {
                        StaticObjects.Add(staticObject);
                        if (staticObject.GetSubType() == StaticObject.StaticType.Carrot.ToString())
                        {
                            // Carrots are counted as plain integers here; InitUI encodes the total
                            // later.
                            ++CarrotCount;
                        }
                        else if (staticObject.GetSubType() == StaticObject.StaticType.StartPoint.ToString())
                        {
                            _startIndex = staticObject.MapObjectData.Index;
                            // The start point only supplies the player's tile index and is hidden
                            // from view.
                            staticObject.GameObject.SetActive(false);
                        }
                        else if (staticObject.GetSubType() == StaticObject.StaticType.Nest.ToString())
                        {
                            Nest = staticObject;
                        }
                    }
                },
                delegate (RabbitObject baseObj)
                {
                    var dynamicObject = baseObj.GameObject.GetComponent<DynamicObject>();
                    if (dynamicObject)
                    {
                        DynamicObjects.Add(dynamicObject);
                    }
                });
        }

        /// <summary>
        /// Spawns Mediator.GoldSpawn gold pieces on random tiles; with a count of 0 or less nothing
        /// spawns.
        /// </summary>
        private void GenerateGold()
        {
            if (0 < Mediator.GoldSpawn)
            {
                ClientConfigData clientConfig = GameMgr.ClientConfigData;
                // 랜덤 타일들을 갖고온다.
                List<KeyValuePair<int, Tile>> tileList = TileMgr.GetTileList();

                for (int i = 0; i < Mediator.GoldSpawn; ++i)
                {
                    // If no tile index comes back (-1), spawning stops, so fewer pieces than
                    // requested can appear.
                    int index = TileMgr.GetRandomTileIndex(ref tileList);
                    // -1이 리턴되는 일은 없겠지만
                    if (index == -1)
                        return;

                    MapObjectData data = new MapObjectData();
                    data.Id = clientConfig.DefaultGoldId;
                    // Each piece takes the sequence id one past the last one in use.
                    data.SeqId = RabbitObjectMgr.GetLastSeqId() + 1;
                    data.Index = index;
                    Vector3 position = TileMgr.GetPositionByIndex(index);
                    data.Position = ClassSerializer.ToJson(new Point3(position));
                    // Gold sits at the tile's position, turned 90 degrees about the vertical axis.
                    data.Rotation = ClassSerializer.ToJson(new Point3(new Vector3(0, 90f, 0)));

                    RabbitObject baseObject = RabbitObjectMgr.LoadObject(data);

                    StaticObject newGold = baseObject.GameObject.GetComponent<StaticObject>();
                    if (newGold)
                    {
                        StaticObjects.Add(newGold);

                        Tile tile = TileMgr.GetTile(index);
                        // The gold becomes a listener of its tile and a child of the tile's
                        // transform, so it follows the tile.
                        tile.AddListener(baseObject);

                        newGold.Transform.SetParent(tile.Transform);
                    }
                }
            }
        }

        /// <summary>
        /// Player.Init places the player on _startIndex; the callback registers it under key -1 in
        /// the map objects, lists it as dynamic and reserves its starting tile.
        /// </summary>
        private IEnumerator CreatePlayer()
        {
            // 맵 오브젝트 생성이 전부 종료되면
            yield return Player.Init(_startIndex, delegate (DynamicObject playerObject)
            {
                RabbitObjectMgr.MapObjects.Add(-1, playerObject);
                DynamicObjects.Add(playerObject);
                Tile tile = TileMgr.GetTile(playerObject.GetIndex());
                tile.AddReserver(playerObject);
            });


            
        }

        /// <summary>
        /// Sets up the intro: the rail camera pivots on the player's tile, follows rail 0 toward
        /// the player, and calls SwitchCamera when it finishes.
        /// </summary>
        private void InitCamera()
        {
            PerspectiveSwitcher.Init();

            Tile tile = TileMgr.GetTile(Player.PlayerObject.GetIndex());

            FollowCamera.enabled = false;
            // The in-game UI camera's far clip is twice the follow distance.
            InGameUICamera.farClipPlane = FollowCamera.Distance * 2.0f;
            StartCamera.ActionPivot.position = tile.Transform.position;
            StartCamera.RailRoads[0].Target = Player.PlayerObject.Transform;
            StartCamera.SelectRoad(0);
            StartCamera.SetState(RailNodeCamera.State.StartNext);
            StartCamera.enabled = true;
            // InitCamera runs once per load, so SwitchCamera is subscribed once.
            StartCamera.OnFinish += SwitchCamera;

            MainCamera.orthographic = false;
        }

        /// <summary>
        /// Turns the rail camera off and starts the perspective blend; GameStart runs when the
        /// blend completes.
        /// </summary>
        private void SwitchCamera()
        {
            StartCamera.enabled = !StartCamera.enabled;
            PerspectiveSwitcher.Switch(GameStart);
        }

        /// <summary>
        /// Resets every result panel and logo to hidden, wires the ad box and menu cancel
        /// callbacks, and locks the bottom buttons until play starts.
        /// </summary>
        private void InitUI()
        {
            ResultPanel.SetActive(false);
            ClearPanel.Init();
            ClearPanel.AdBox.OnFinish += ShowAd;
            ClearPanel.gameObject.SetActive(false);
            DeadPanel.SetActive(false);
            ClearLogo.SetActive(false);
            DeadLogo.SetActive(false);
            ActionPad.SetActive(true);
            EveryplayPopup.gameObject.SetActive(true);
            OptionPopup.gameObject.SetActive(true);
            NextButtonPopup.gameObject.SetActive(true);

            MenuPopup.gameObject.SetActive(true);
            MenuPopup.AddCancelListener(Resume);

            SetInteractableBottomUI(false);

            // The carrot count shown here is still the plain total from CreateMap.
            CarrotCountText.text = CarrotCount.ToString();
            StepsCountText.text = StepsCount.ToString();

            // From here on, CarrotCount, StepsCount and Gold hold encoded values, so all later
            // reads go through CryptMgr.Decode.
            CarrotCount = CryptMgr.Encode(CarrotCount);
            StepsCount = CryptMgr.Encode(0);
            Gold = CryptMgr.Encode(0);
        }
        #endregion

        #region public functions
        /// <summary>
        /// When the last carrot is eaten the count text hides and the nest icon shows. For example,
        /// with 3 carrots the third one eaten brings the count to 0 and makes that switch.
        /// </summary>
        public void EatCarrot()
        {
            int carrotCount = CryptMgr.Decode(CarrotCount);
            carrotCount--;

            CarrotCount = CryptMgr.Encode(carrotCount);
            CarrotCountText.text = carrotCount.ToString();

            if (carrotCount == 0)
            {
                CarrotCountText.gameObject.SetActive(false);
                NestIcon.ToggleActive();
            }                
        }

        /// <summary>
        /// Clamped so the display never goes past 999: at 999, another step keeps it at 999.
        /// </summary>
        public void AddStepsCount()
        {
            int stepsCount = CryptMgr.Decode(StepsCount);
            stepsCount++;
            if (999 < stepsCount)
                stepsCount = 999;

            StepsCount = CryptMgr.Encode(stepsCount);

            _stepString.Clear();
            _stepString.Append(stepsCount);
            _stepString.SetText(ref StepsCountText);
        }

        /// <summary>
        /// Adds one gold without a cap; ProcessResult credits the total to the account on a clear.
        /// </summary>
        public void AddGold()
        {
            int gold = CryptMgr.Decode(Gold);
            gold++;
            Gold = CryptMgr.Encode(gold);
            GoldText.text = gold.ToString();
        }

        /// <summary>
        /// Formats the total as mm:ss.cc. For example, 65,432 ms is 65.432 s, which gives minutes
        /// 01, seconds 05 and hundredths 43, shown as "01:05.43".
        /// </summary>
        private void UpdateTimeText()
        {
            long ms = CryptMgr.Decode(RunningTime);
            // Each frame adds its delta in whole milliseconds and carries the fraction left over
            // to the next frame, so no time is lost: at 60 fps the frames add 16, 17, 17, ... The
            // total is kept as a 64-bit encoded long.
            float frameMs = Time.deltaTime * 1000f + _runningTimeRest;
            ms += (long)frameMs;   // 프레임마다 추가되는 ms는 Float이라 32비트로 해도 절삭이 생겨서 ms가 고정값은 아니라서 64비트 암호화로
            _runningTimeRest = frameMs - (long)frameMs;
            RunningTime = CryptMgr.Encode(ms);
            float second = ms / 1000f;

            int min = (int)(second / 60);
            int minDecimal = min / 10;
            int minInteger = min % 10;

            int sec = (int)(second % 60);
            int secDecimal = sec / 10;
            int secInteger = sec % 10;

            int centi = (int)((second * 100) % 100);
            int centiDecimal = centi / 10;
            int centiInteger = centi % 10;

            _timeString.Clear();
            _timeString.Append(minDecimal);
            _timeString.Append(minInteger);
            _timeString.Append(":");
            _timeString.Append(secDecimal);
            _timeString.Append(secInteger);
            _timeString.Append(".");
            _timeString.Append(centiDecimal);
            _timeString.Append(centiInteger);
            _timeString.SetText(ref TimeText);
        }

        /// <summary>
        /// Used only for the recording metadata; the decoded long milliseconds are converted to
        /// float here.
        /// </summary>
        private TimeSpan MsToTimeSpan(float milliseconds)
        {
            return TimeSpan.FromMilliseconds(milliseconds);
        }

        /// <summary>
        /// Enables or disables all five bottom buttons together.
        /// </summary>
        public void SetInteractableBottomUI(bool enable)
        {
            RetryButton.interactable = enable;
            HomeButton.interactable = enable;
            PauseButton.interactable = enable;
            NextButton.interactable = enable;
            ShareButton.interactable = enable;
        }

        /// <summary>
        /// Subscribed in InitUI to the clear panel's ad box. Sound is paused while the ad plays. If
        /// the ad cannot be shown, the popup closes, sound resumes, the buttons come back and a
        /// toast reports it.
        /// </summary>
        public void ShowAd()
        {
            Persistent.SoundMgr.Pause();
            bool result = Persistent.AdsMgr.ShowAd
            (
                AdsMgr.AdType.Video,
                FinishedAd
            );
            if (result)
            {
                AnalyticsMgr.LogEvent("AdBox", "Open", "StayTime", AnalyticsMgr.GetStayTimeMin());
            }
            else
            {
                ClearPanel.AdPopup.PopDown();
                Persistent.SoundMgr.Resume();
                SetInteractableBottomUI(true);
                Toaster.Toast("UI_ShowADFailed", 1.5f);
            }
        }

        /// <summary>
        /// A shown video grants and processes a random video-ad reward; any other outcome shows an
        /// info popup that cannot be cancelled and re-enables the buttons on OK.
        /// </summary>
        private void FinishedAd(AdsMgr.AdType adType, bool shown)
        {
            ClearPanel.AdPopup.PopDown();
            Persistent.SoundMgr.Resume();

            if (adType == AdsMgr.AdType.Video && shown)
            {
                GameMgr.RewardMgr.AddReward(RewardMgr.RandomReward("InGame", "VideoAd"));

                GameMgr.RewardMgr.ProcessReward();

                SetInteractableBottomUI(true);
            }
            else
            {
                StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
                {
                    Type = GeneralPopup.GeneralPopupType.Info,
                    Property = BasePopup.PopupProperty.CanNotCancel,
                    Title = TextLoader.GetText("UI_Information"),
                    Content = TextLoader.GetText("UI_UnknownError"),
                    OnOk = delegate
                    {
                        SetInteractableBottomUI(true);
                    }
                }));
            }
        }

        /// <summary>
        /// Recording begins a frame after the thumbnail texture is set up; the thumbnail is taken
        /// once the game enters play, that is, after the intro.
        /// </summary>
        private IEnumerator StartRecording()
        {
            if (!OptionMgr.IsEveryplayRec)
                yield break;

            InitEveryplay();

            yield return null;

            Everyplay.StartRecording();
            while (!GameMgr.IsPlay())
                yield return null;
            Everyplay.TakeThumbnail();
        }

        /// <summary>
        /// Waits 0.3 s, then, if recording is on, tags the video with the map name, formatted time
        /// and decoded steps before stopping; onFinish runs in either case.
        /// </summary>
        private IEnumerator StopRecording(System.Action onFinish)
        {
            yield return CoroutineMgr.While(0.3f, null);

            if (OptionMgr.IsEveryplayRec)
            {
                Everyplay.SetMetadata("map_name", RabbitObjectMgr.MapProperty.MapName);
                Everyplay.SetMetadata("record", BRIVETIXUtil.GetTimeString(MsToTimeSpan(CryptMgr.Decode(RunningTime))));
                Everyplay.SetMetadata("steps", CryptMgr.Decode(StepsCount));
                Everyplay.StopRecording();
            }
            onFinish();
        }

        /// <summary>
        /// The popup's thumbnail shows the texture the mediator prepares for recording.
        /// </summary>
        private void InitEveryplay()
        {
            Mediator.InitEveryplayThumbTexture();
            EveryplayThumbnail.texture = Mediator.EveryplayThumbTexture2D;
        }
        #endregion
    }
}
