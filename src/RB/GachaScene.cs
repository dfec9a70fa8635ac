/*
 * Runs the gacha room: Loading shows the loading screen while Init wires the UI, builds the map,
 * scatters the account's boxes and starts the scene music. A touch reaches Select through the
 * Raycaster; Select spends the box, draws a skin, turns a duplicate into gold, saves the account
 * and hands off to GachaBoxOpen. That moves the box to GachaRoot, the camera action ends in Open,
 * and the box's OnFinish chain runs Finish plus either the grade effect or ChangeToGold. Retry
 * tears this down and re-enables selection. _selectedGachaBox, _rewardObj, _targetAnimator and
 * _goldList hold the one box being opened across these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DataClass;
using System;
namespace RB
{
    public class GachaScene : RBBaseScene
    {
        [Header("Object")]
        public Transform MapRoot;
        public Transform GachaRoot;
        /// <summary>
        /// Indexed by reward grade minus one in DirectGradeEffect; Retry switches every non-null
        /// entry off.
        /// </summary>
        public ParticleSystem[] GradeEffects;

        [Header("UI")]
        public MapTitle MapTitle;
        public ScrollableList GachaBoxPanelList;
        public Raycaster Raycaster;
        public CanvasDragger CanvasDragger;
        public Button BackgroundButton;
        public Button RetryButton;
        public ItemCountPanel GoldPanel;
        /// <summary>
        /// Handle of the running SetGachaBoxPanel rebuild, kept so that SetGachaPanel can stop it
        /// before starting another.
        /// </summary>
        private Coroutine _setGachaBoxPanel;

        [Header("Acting")]
        public RailNodeCamera ActionCamera;
        [HideInInspector]
        private Animator _targetAnimator;
        private GameObject _rewardObj;
        private GameObject _selectedGachaBox;
        /// <summary>
        /// Maps GachaBoxId to the panel made for it. Only types that got a pooled panel appear
        /// here, so lookups use TryGetValue.
        /// </summary>
        private readonly Dictionary<int, GachaBoxPanel> _gachaBoxPanels = new Dictionary<int, GachaBoxPanel>();
        /// <summary>
        /// Every owned type with a non-zero count, in list order; OnGachaBoxListIndexChanged reads
        /// it by the list's index.
        /// </summary>
        private readonly List<UserGachaBoxData> _userGachaDatas = new List<UserGachaBoxData>();

        /// <summary>
        /// Camera rotation saved in Select before a box is spent and restored by ResetActionCamera.
        /// It is still identity for the first reset during map creation.
        /// </summary>
        public Quaternion LastRotation = Quaternion.identity;
        /// <summary>
        /// Euler angles for the reward object; coins use only its y, turned by -90 degrees.
        /// </summary>
        public Vector3 GachaRotation = Vector3.zero;
        private List<GameObject> _goldList = new List<GameObject>();
        /// <summary>
        /// Force, Radius and Upward go straight into AddExplosionForce on each coin, centred on
        /// GachaRoot.
        /// </summary>
        public float Force = 200f;
        public float Radius = 100f;
        public float Upward = 1f;

        protected override void PreAwake()
        {
            AnalyticsMgr.LogScreen("GachaScene");
        }

        protected override void PostAwake()
        {
        }

        public override string GetSceneType()
        {
            return SceneType.GachaScene.ToString();
        }

        public override IEnumerator Loading()
        {
            Persistent.LoadingMgr.StartLoading();
            yield return StartCoroutine(Init());
            Persistent.LoadingMgr.EndLoading();
        }

        public override void PrevScene()
        {
            GameMgr.SetGameState(GameMgr.GameState.None);
            EndTransition(() =>
            {
                Persistent.SceneMgr.MoveScene(SceneType.LobbyScene.ToString(), Common.SceneChangeType.Normal);
            });
        }

        private IEnumerator Init()
        {
            // rb_MapRoot 오브젝트 초기화, 오브젝트 생성시 MapRoot밑에 생성되며 RabbitObj리스트에 저장됨
            RabbitObjectMgr.MapRoot = this.MapRoot;

            yield return StartCoroutine(InitUI());

            // 맵 만들기
            { 
                DataClass.MapData mapData = GameMgr.DataMgr.MapDataMgr.GetData(GameMgr.ClientConfigData.DefaultMapIds[1]);
                yield return CreateMap(mapData);
            }

            // Runs after CreateMap has placed GachaRoot at the start point. It starts one
            // coroutine per type and does not wait for them, so boxes may still be spawning when
            // loading ends.
            CreateGachaBox();

            // 씬에 걸린 사운드 로딩 (로딩화면 종료 후 Rapsody_A 가 Play되는 지연 문제해결)
            DataClass.SceneData sceneData = GameMgr.DataMgr.SceneDataMgr.GetData(GetSceneType());
            if (sceneData.SoundKeys != null)
            {
                for (int i = 0; i < sceneData.SoundKeys.Length; i++)
                {
                    yield return StartCoroutine(Persistent.SoundMgr.Load(sceneData.SoundKeys[i]));
                }

                if (0 < sceneData.SoundKeys.Length)
                {
                    Persistent.SoundMgr.PlayBgm(sceneData.SoundKeys[0]);
                }
            }

            // 스테이지 타이틀 FadeIn
            this.MapTitle.FadeIn(1);
        }

        private void Update()
        {
            RabbitObjectMgr.ManagedUpdate();
        }

        private IEnumerator CreateMap(DataClass.MapData mapData)
        {
            // UI에 표시할 맵 이름
            this.MapTitle.SetMapName(mapData);

            yield return RabbitObjectMgr.CreateMap(mapData,
              (baseObj) =>
              {
                  // The start point marks where boxes are opened: GachaRoot moves there, the
                  // marker is hidden, and the camera is reset to sit above it.
                  if (baseObj.GetSubType() == StaticObject.StaticType.StartPoint.ToString())
                  {
                      GachaRoot.position = baseObj.Transform.position;
                      baseObj.GameObject.SetActive(false);

                      ResetActionCamera();
                  }
              },
              (baseObj) =>
              {
                  // Dynamic map objects get their Collision component stopped in this second
                  // callback.
                  if (baseObj.GetObjectType() == RabbitObjectType.Dynamic)
                  {
                      baseObj.StopComponent("Collision");
                  }
              });
            Mediator.Play();
        }

        private void CreateGachaBox()
        {
            // Types with an Amount of 0 still start a coroutine, which spawns nothing.
            foreach(KeyValuePair<int, UserGachaBoxData> data in GameMgr.AccountMgr.GetUserGachaBoxData())
            {
                int amount = data.Value.Amount;
                StartCoroutine(RandGachaBox(data.Key, amount));
            }

        }

        private IEnumerator RandGachaBox(int key, int amount)
        {
            // Box data is keyed by GachaBoxData.IdBase plus the account's type key; the same sum
            // keys ProbabilityData in Select.
            GachaBoxData gachaData = GameMgr.DataMgr.GachaBoxDataMgr.GetData(GachaBoxData.IdBase + key);

            int maxAmount = 100; // 한번에 만들 수 있는 상자의 최대 개수
            // Caps the boxes spawned per type; for example, 250 owned boxes of one type put 100 in
            // the room.
            amount = Math.Min(amount, maxAmount);

            for (int i = 0; i < amount; i++)
            {
                GameObject obj = RBUtil.CreateObject(gachaData.ObjectId);
                GachaBox gachaBox = obj.GetComponentInChildren<GachaBox>();
                gachaBox.GachaBoxKey = key;
                // Finish is assigned here, replacing any earlier handler; GachaBoxOpen later
                // appends to it.
                gachaBox.OnFinish = Finish;

                // Added at runtime so the box is under physics until GachaBoxOpen makes it
                // kinematic.
                obj.AddComponent<Rigidbody>();

                // 상자가 화면을 벗어나지 않도록 임의로 소환되는 x축 범위 조정
                float posX = UnityEngine.Random.Range(2, 18);

                // x 범위 극중앙에서는 상자가 소환되지 않도록 z 위치 조정
                float posZ = 0; 
                // posX comes from the int overload of Random.Range, so it is a whole number from 2
                // to 17. For x from 6 to 13, z is taken from 2–4 or 13–17, leaving z 5–12 empty;
                // for example, posX 9 with range 1 gives z from 13 to 17. Elsewhere z is 2 to 17.
                // Height is 4 or 5, and each rotation angle is a whole degree from 0 to 359.
                if (posX > 5 && posX < 14)
                {
                    int range = UnityEngine.Random.Range(0, 2); // 0은 중앙을 기준으로 뒤 쪽(2~5), 1은 앞쪽(13, 18)
                    if (range == 0)
                    {
                        posZ = UnityEngine.Random.Range(2, 5);
                    }
                    else
                    {
                        posZ = UnityEngine.Random.Range(13, 18);
                    }
                }
                // 상자가 벽에 딱 붙지 않도록 미세하게 조정
                else
                {
                    posZ = UnityEngine.Random.Range(2, 18);
                }

                //상자의 위치, 방향
                obj.transform.position = new Vector3(posX, UnityEngine.Random.Range(4, 6), posZ);
                // A random orientation from three random angles in degrees.
                obj.transform.localRotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360),
                                                               UnityEngine.Random.Range(0, 360),
                                                               UnityEngine.Random.Range(0, 360));

                // World position is kept when the box is parented under GachaRoot; one box is
                // spawned per frame.
                obj.transform.SetParent(GachaRoot, true);
                yield return null;
            }
        }

        public IEnumerator InitUI()
        {
            // Every touch the Raycaster reports goes to Select.
            Raycaster.TouchFunc = Select;

            //뽑기 상자를 뽑고 애니메이션이 종료되면 다시 뽑기를 할수 있도록 retry버튼 활성화
            RetryButton.interactable = false;
            BackgroundButton.interactable = false;

            // Listeners are cleared first, so calling InitUI again leaves a single Retry handler.
            BackgroundButton.onClick.RemoveAllListeners();
            BackgroundButton.onClick.AddListener(Retry);

            yield return StartCoroutine(SetGachaBoxPanel());
            GoldPanel.UpdateUI(GameMgr.AccountMgr.GetGold().ToString());
        }

        /// <summary>
        /// Called by the scroll list with a list index and the panel object shown for it. The count
        /// is read fresh from the account, so panels past the pooled ones show current numbers.
        /// index must be below _userGachaDatas.Count.
        /// </summary>
        private void OnGachaBoxListIndexChanged(int index, GameObject obj)
        {
            GachaBoxPanel panel = obj.GetComponent<GachaBoxPanel>();
            if (panel == null)
                return;

            UserGachaBoxData data = GameMgr.AccountMgr.GetUserGachaBoxData(GachaBoxData.GetKey(_userGachaDatas[index].GachaBoxId));
            panel.SetData(data.GachaBoxId, data.Amount);
        }

        private IEnumerator SetGachaBoxPanel()
        {
            // Both collections are emptied, so a rebuild after a type runs out starts from
            // nothing.
            _gachaBoxPanels.Clear();
            _userGachaDatas.Clear();

            Dictionary<int, UserGachaBoxData> datas = GameMgr.AccountMgr.GetUserGachaBoxData();
            yield return StartCoroutine(GachaBoxPanelList.Init(OnGachaBoxListIndexChanged));
            foreach (var data in datas)
            {
                if (data.Value.Amount == 0)
                    continue;

                _userGachaDatas.Add(data.Value);
                // Only as many types as the pool reserves get a panel now. For example, with
                // ReservedAmount 5 and seven owned types, the sixth and seventh are only recorded,
                // and CalcPanelSize still sizes the list for seven.
                if (GachaBoxPanelList.TemplatePool.ReservedAmount < _userGachaDatas.Count)
                    continue;

                GachaBoxPanelList.Add(data.Value, (userGachaBoxData, obj) =>
                {
                    GachaBoxPanel panel = obj.GetComponent<GachaBoxPanel>();
                    if (panel == null)
                        return;

                    panel.SetData(userGachaBoxData.GachaBoxId, userGachaBoxData.Amount);

                    // Dictionary.Add throws on a repeated GachaBoxId, so each type may have only
                    // one panel.
                    _gachaBoxPanels.Add(userGachaBoxData.GachaBoxId, panel);
                });
            }
            GachaBoxPanelList.CalcPanelSize(_userGachaDatas.Count);
        }

        // 상자 연출 동안 인벤토리에서 다른 상자 선택 못하도록 비활성화
        private void EnableSelect(bool enable)
        {
            this.Raycaster.enabled = enable;
            this.CanvasDragger.enabled = enable;
            // IsRevolution is cleared for both values of enable; only Finish turns it back on.
            this.CanvasDragger.IsRevolution = false;
        }
        public void Select(GameObject obj)
        {
            // Touches on objects with no GachaBox below them are ignored and leave selection on.
            GachaBox gachaBox = obj.GetComponentInChildren<GachaBox>();
            if (gachaBox == null)
                return;

            EnableSelect(false);

            //상자를 깯 후 원래 카메라 회전 각도로 되돌리는데 필요한 변수 값
            LastRotation = ActionCamera.transform.rotation;
            
            // The account is changed before any animation starts: the box is spent, then the skin
            // and gold are added and saved.
            if (GameMgr.AccountMgr.UseGachaBox(gachaBox.GachaBoxKey) == true)
            {
                UserGachaBoxData data = GameMgr.AccountMgr.GetUserGachaBoxData(gachaBox.GachaBoxKey);
                // When the last box of a type is used, the whole panel list is rebuilt so that the
                // type disappears; otherwise only the count on its panel changes. A type past the
                // pooled panels has none; its count is read again when it scrolls into view.
                if(data.GachaBoxId == 0 || data.Amount == 0)
                    SetGachaPanel();
                else if (_gachaBoxPanels.TryGetValue(data.GachaBoxId, out GachaBoxPanel panel))
                    panel.UpdateData(data.Amount);

                // The ProbabilityData for the box type feeds DrawLot, which returns the skin id to
                // award.
                ProbabilityData probabilityData = GameMgr.DataMgr.ProbabilityDataMgr.GetData(GachaBoxData.IdBase + gachaBox.GachaBoxKey);

                //스킨 뽑기
                int rewardSkinId = RewardMgr.DrawLot(probabilityData.Datas);

                //중복 검사
                bool isDuplication = GameMgr.AccountMgr.HasSkin(rewardSkinId);

                int goldAmount = 0;
                //중복일 경우 골드로 변환
                if (true == isDuplication)
                {
                    DataClass.RewardData rewardData = GameMgr.DataMgr.RewardDataMgr.GetData(500011); // 골드로 변환됨을 알리는 RewardData ID : 500011
                    // Amount is a two-entry range passed to the int Random.Range, whose upper
                    // bound is exclusive; for example, [10, 20] yields 10 to 19 gold. goldAmount
                    // stays 0 for a new skin, and GachaBoxOpen uses that to choose the skin
                    // branch.
                    goldAmount = UnityEngine.Random.Range(rewardData.Amount[0], rewardData.Amount[1]); // Amount가 임의의 범위이기 때문에 이를 이용해 골드 개수 출력
                }

                // The skin is recorded in both cases, and AddGold is called even with 0.
                GameMgr.AccountMgr.AddSkinData(rewardSkinId, false);
                GameMgr.AccountMgr.AddGold(goldAmount);
                GameMgr.AccountMgr.SaveLocalAccountData();

                GachaBoxOpen(obj, rewardSkinId, goldAmount);
            }
        }

        private void SetGachaPanel()
        {
            if(_setGachaBoxPanel != null)
            {
                StopCoroutine(_setGachaBoxPanel);
                _setGachaBoxPanel = null;
            }
            _setGachaBoxPanel = StartCoroutine(SetGachaBoxPanel());
        }

        public void GachaBoxOpen(GameObject gachaBox, int rewardId, int goldAmount)
        {
            // The box being opened; ChangeToGold and Retry both check it.
            _selectedGachaBox = gachaBox;

            ActionCamera.StartAction();
            // When the camera action ends, Open starts the box's rattle.
            ActionCamera.OnFinish = Open;

            _targetAnimator = _selectedGachaBox.GetComponentInChildren<Animator>();
            Rigidbody rigidBody = _selectedGachaBox.GetComponent<Rigidbody>();

            // Made kinematic so physics no longer moves the box once it is set upright at
            // GachaRoot.
            rigidBody.isKinematic = true;
            _selectedGachaBox.transform.rotation = Quaternion.identity;
            _selectedGachaBox.transform.position = GachaRoot.position;

            DataClass.SkinData rewardData = GameMgr.DataMgr.SkinDataMgr.GetData(rewardId);
            // 뽑기 상자 오브젝트 내부에 있는 GachaBox Component 확인
            GachaBox boxCtrl = _selectedGachaBox.GetComponentInChildren<GachaBox>();
            // 골드로 변환되면 아웃밖스 연출 후 골드 나오는 연출
            if (0 < goldAmount)
            {
                AnalyticsMgr.LogEvent("GachaBox", "Change", "Gold", goldAmount);
                // Appended after Finish, so the delegate runs Finish first and then ChangeToGold.
                boxCtrl.OnFinish += () =>
                {
                    StartCoroutine(ChangeToGold(goldAmount));
                };
            }
            // 스킨 상품 나오는 연출
            else
            {
                // 뽑기 상자 오브젝트 내부에 있는 보상 오브젝트 미리 만들어놓기, 상자 여는 연출 후 보상 오브젝트 Active 해서 보이도록 설계
                _rewardObj = RBUtil.CreateObject(rewardData.ObjectId);
                // The reward is parented under the box animator's object, placed at GachaRoot and
                // hidden until Finish shows it.
                _rewardObj.transform.SetParent(_targetAnimator.gameObject.transform);
                _rewardObj.transform.rotation = Quaternion.Euler(GachaRotation);
                _rewardObj.transform.position = GachaRoot.position;
                _rewardObj.SetActive(false);

                DataClass.ObjectData objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(rewardData.ObjectId);
                AnalyticsMgr.LogEvent("GachaBox", "Open", objectData.ResourceName, rewardData.Grade);
                // For skin rewards, the grade effects play after Finish.
                boxCtrl.OnFinish += () =>
                {
                    DirectGradeEffect(rewardData.Grade);
                };
            }

            Persistent.SoundMgr.Play2D("FX_Increase");
        }

        // 골드로 변환될 시에 해당 연출로 가는 부분.
        private IEnumerator ChangeToGold(int goldAmount)
        {
            if (_selectedGachaBox == null)
            {
                yield break;
            }
            // The box's collider is disabled before coins are spawned as its children.
            _selectedGachaBox.GetComponent<BoxCollider>().enabled = false;
            // 중복획득 골드 개수 만큼 반복
            float elapsedTime = 0;
            // Spawns one coin per frame until _goldList holds goldAmount coins, or until Retry has
            // taken the box away. Retry clears the list, so it must run before the next box;
            // otherwise the loop condition sees leftover coins.
            while (_selectedGachaBox && _goldList.Count != goldAmount)
            {
                GameObject gold = RBUtil.CreateObject(GameMgr.ClientConfigData.DefaultGoldId);
                gold.transform.SetParent(_selectedGachaBox.transform);
                gold.transform.rotation = Quaternion.Euler(new Vector3(0, GachaRotation.y - 90, 0));
                // Each coin lands within 0.3 of GachaRoot on x and z at half scale, and its
                // Rigidbody is pushed by an explosion centred on GachaRoot.
                gold.transform.position = GachaRoot.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 0, UnityEngine.Random.Range(-0.3f, 0.3f));
                gold.transform.localScale = Vector3.one * 0.5f;
                Rigidbody rigidBody = gold.GetComponentInChildren<Rigidbody>();
                rigidBody.isKinematic = false;
                rigidBody.AddExplosionForce(Force, GachaRoot.position, Radius, Upward);
                Animator animator = gold.GetComponentInChildren<Animator>();
                animator.Play("FloatingStop");
                _goldList.Add(gold);
                yield return null;
            }
            // 상자 행동에 대한 FX 끝난 후 골드가 원래 자리로 복귀해야하니까 또 기다림
            while (elapsedTime < 0.5f)
            {
                // Waits until 0.5 of TimeMgr time has built up before counting.
                elapsedTime += TimeMgr.GetTimeDelta();
                yield return null;
            }

            elapsedTime = 0;
            // 계속 골드 수량 0.05초 간격으로 증가
            while (0 < goldAmount)
            {
                // The counter ticks at most once per frame, when more than 0.05 has built up, and
                // elapsedTime is reset to 0, not reduced. The panel shows account gold minus what
                // is left. For example, with 115 gold that already includes the 15 won, the first
                // tick shows 101 and the last shows 115.
                elapsedTime += TimeMgr.GetTimeDelta();
                if (0.05f < elapsedTime)
                {
                    elapsedTime = 0;
                    goldAmount--;
                    GoldPanel.UpdateUI((GameMgr.AccountMgr.GetGold() - goldAmount).ToString());
                    Persistent.SoundMgr.Play2D("FX_Coin");
                }
                yield return null;
            }
        }

        private void DirectGradeEffect(int grade)
        {
            // Grades below 3 play nothing. Grade 3 replays the effect at index 2 with the
            // lightning sound; grade 4 replays indices 3 and 2 with both sounds. GradeEffects must
            // hold at least grade entries.
            int idx = grade - 1;
            if (3 <= grade && GradeEffects[idx])
            {
                GradeEffects[idx].gameObject.SetActive(false);
                GradeEffects[idx].gameObject.SetActive(true);

                Persistent.SoundMgr.Play2D("FX_Lightning");
            }

            if (4 <= grade && GradeEffects[idx - 1])
            {
                GradeEffects[idx - 1].gameObject.SetActive(false);
                GradeEffects[idx - 1].gameObject.SetActive(true);

                Persistent.SoundMgr.Play2D("FX_Levelup");
            }
        }

        /*****************************************
        * 상자 애니메이션
        *누르면 흔들리다가 뽑은보상으로 폭발...기능
        *******************************************/
        #region 상자 흔들림 애니메이션
        public void Open()
        {
            // Called as ActionCamera.OnFinish; it sets the Rattling bool on the box animator found
            // in GachaBoxOpen.
            _targetAnimator.SetBool("Rattling", true);
        }

        //애니메이션 끝났을 때 호출
        public void Finish()
        {
            //상품 출력
            if (_rewardObj)
            {
                _rewardObj.SetActive(true);
            }

            // Retry, the background button and dragging with revolution come back after a 0.3
            // wait, through CoroutineMgr.While's third argument.
            StartCoroutine(CoroutineMgr.While(0.3f,
                null,
                () =>
                {
                    RetryButton.interactable = true;
                    BackgroundButton.interactable = true;
                    this.CanvasDragger.enabled = true;
                    this.CanvasDragger.IsRevolution = true;
                },
                null));
        }

        /*****************************************
        * Retry 버튼
        *******************************************/
        private void ResetActionCamera()
        {
            // Puts the camera one unit above GachaRoot, with the rotation saved in LastRotation.
            ActionCamera.ResetRoad();
            this.ActionCamera.transform.position = GachaRoot.position + Vector3.up * 1;
            this.ActionCamera.transform.rotation = LastRotation;
        }

        /// <summary>
        /// Wired to BackgroundButton in InitUI; both buttons stay switched off again until the next
        /// Finish.
        /// </summary>
        public void Retry()
        {
            RetryButton.interactable = false;
            BackgroundButton.interactable = false;

            //카메라 각도 초기화
            ResetActionCamera();

            //인벤토리상 상자 선택 가능.
            EnableSelect(true);

            //react에서 가져온 상품 오브젝트 끄기
            if (_rewardObj)
            {
                _rewardObj.SetActive(false);
                Destroy(_rewardObj);
            }
            //뽑기 상자 끄기
            if (_selectedGachaBox)
            {
                _selectedGachaBox.SetActive(false);
                Destroy(_selectedGachaBox);
                _selectedGachaBox = null; //_selectedGachaBox관련 이펙트 처리
            }
            //이펙트 끄기
            for (int i = 0; i < GradeEffects.Length; i++)
            {
                if (GradeEffects[i] == null)
                    continue;
                GradeEffects[i].gameObject.SetActive(false);
            }

            // DestroyImmediate removes the coins at once rather than at the end of the frame.
            for (int i = 0; i < _goldList.Count; i++)
            {
                DestroyImmediate(_goldList[i]);
            }
            _goldList.Clear();
        }
        #endregion
    }
}
