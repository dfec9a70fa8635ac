/*
 * Provides the abstract base for map objects: it is loaded from map and object data, tracks its
 * tile index, height, facing, scale and speed, and holds string-keyed components and a dictionary
 * of state flags. Each ManagedUpdate drains queued messages, updates started components, then
 * applies additions staged through EnqueueComponent and removals of components that reported Dead,
 * so those changes happen after the component enumeration. Messages pass through DispatchMessage
 * to this object, its components and its live listeners; listeners also follow this object's index
 * and transparency. Moves run CalcIndexToMove, CanMoveToIndex, ReserveNextIndexToMove, MoveProcess
 * and MoveToIndex, and death, explosion, pressing and being eaten all end in Die and the sleep
 * coroutines.
 */
using Common;
using DataClass;
using RB;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using WebSocketSharp;

/// <summary>
/// RabbitObject는 기본적으로 BaseObject의 기능을 상속받고 있다.
/// </summary>

public abstract class RabbitObject : Entity, IMessageListener<RabbitObject>
{
    #region Variables
    /// <summary>
    /// donthing필드
    /// </summary>
    [Header("RabbitBaseObject Things")]
    [SerializeField]
    DataClass.MapObjectData _mapObjectData = null;

    /// <summary>
    /// Receives speed, jump height and sight in SetObjectData, which dereferences it directly, so
    /// it must be assigned in the inspector before initialization.
    /// </summary>
    [SerializeField]
    RabbitObjectStat _status = null;

    /// <summary>
    /// Written by SetIndex, which also refreshes CurrentHeight; the GameReady message sets it to
    /// INVALID when no tile exists at this index.
    /// </summary>
    public int CurrentIndex = 0;                                                        // 현재 위치한 Index
    /// <summary>
    /// Derived from the map property for CurrentIndex each time SetIndex runs; it is not
    /// recalculated anywhere else.
    /// </summary>
    public int CurrentHeight = 0;                                                       // 현재 높이
    /// <summary>
    /// Read lazily by GetObjectType, which fills it from object data while it is still None.
    /// </summary>
    public RabbitObjectType Type = 0;                                                      // 분류 타입
    /// <summary>
    /// Cached lazily by GetSubType the first time it is requested for a nonzero id.
    /// </summary>
    public string SubType = null;                                                         // 세부 분류 타입
    /// <summary>
    /// Duration read by UpdateScale; SetScalingTime fills it from an integer, and UpdateScale sets
    /// it back to zero when an animation ends.
    /// </summary>
    public float ScalingTime = 0.0f;                                                    // 커지거나 작아지는 시간
    /// <summary>
    /// Holds the running UpdateScale coroutine so StartScaling can stop it before starting another,
    /// which keeps at most one scaling animation on this object.
    /// </summary>
    Coroutine _scaleCoroutine = null;

    [Header("Move")]
    public MoveState CurrentMoveState = MoveState.Idle;                                // 현재 움직임 상태
    /// <summary>
    /// Set by FloorCheck, which compares the destination height with the height at the index the
    /// object is leaving.
    /// </summary>
    protected bool FloorChanged = false;                                               // 층이 바뀌었는가?

    /// <summary>
    /// Updated by SetSpinDirection and ForceMove; GetLastDirection returns this field, not
    /// LastDirection.
    /// </summary>
    protected DirectionType CurrentDirection = DirectionType.Forward;                     // 바라보고 있을 방향
    /// <summary>
    /// Written only by SetSpinDirection, which stores the previous CurrentDirection here before
    /// replacing it.
    /// </summary>
    protected DirectionType LastDirection = DirectionType.Forward;                        // 이전 방향

    /// <summary>
    /// Tile the object stands on or has reserved. GetTargetPosition, MoveProcess and
    /// GetMovingObject dereference it, so it must be set, for example by the GameReady message,
    /// before any movement.
    /// </summary>
    public Tile TargetTile = null;                                                      // 예약 타일
    /// <summary>
    /// CanMoveToIndex calls CanLeave on this tile, so it must also be set before the first move;
    /// GameReady sets it to the same tile as TargetTile.
    /// </summary>
    public Tile LastTargetTile = null;                                                  // 마지막 타일

    /// <summary>
    /// Created by InitDialog; Eat calls Dialog on it whenever the eater is not flagged as Player.
    /// </summary>
    public DialogBalloon DialogBalloon = null;                                         // 대화상자
    /// <summary>
    /// Keyed with ordinal string comparison. ManagedUpdate enumerates it, so changes it finds
    /// during that pass are staged in the two collections below.
    /// </summary>
    public Dictionary<string, RabbitComponent> Components = new Dictionary<string, RabbitComponent>(System.StringComparer.Ordinal);

    /// <summary>
    /// Components staged by EnqueueComponent; they are added after the update pass, and a key
    /// already staged is ignored.
    /// </summary>
    readonly Dictionary<string, RabbitComponent> _queuedComponents = new Dictionary<string, RabbitComponent>(System.StringComparer.Ordinal);
    /// <summary>
    /// Keys of components found Dead during the update pass; they are terminated and removed after
    /// the queued additions.
    /// </summary>
    readonly List<string> _deadComponents = new List<string>();

    /// <summary>
    /// AddListener keeps this list paired with the other object's Speakers, so every entry here has
    /// this object in its Speakers list.
    /// </summary>
    public List<RabbitObject> Listeners = new List<RabbitObject>(5);                                  // 메시지를 전할 대상들
    /// <summary>
    /// Inverse of Listeners: objects that dispatch messages to this one. Die clears it through
    /// RemoveFromSpeakers.
    /// </summary>
    public List<RabbitObject> Speakers = new List<RabbitObject>(5);                                   // 메시지를 말하는 대상들

    /// <summary>
    /// Delayed messages delivered at the start of the next ManagedUpdate; an object flagged Dead
    /// never drains it.
    /// </summary>
    public Queue<SpeakMessageData> QueuedMessage = new Queue<SpeakMessageData>(2);                          // 처리하기 못한 대기중인 메시지 큐
    /// <summary>
    /// Used as a set: AddFlag stores 0 for every flag and only the presence of a key is ever read.
    /// </summary>
    public readonly Dictionary<StateFlag, int> RabbitObjectState = new Dictionary<StateFlag, int>(new StateFlagComparer());  // 오브젝트의 상태

    /// <summary>
    /// Integer scale in thousandths, where 1000 means unchanged size; the Multiple and Divide
    /// methods keep it in step with CurrentScale.
    /// </summary>
    public int CurrentScaleRatio = 1000;                                                // 현재 크기 비율

    /// <summary>
    /// Transform scale captured by StartScaling; UpdateScale interpolates from it.
    /// </summary>
    protected Vector3 StartedScale = Vector3.zero;                                    // 시작된 크기
    /// <summary>
    /// Target scale for UpdateScale and SetScaleInstant; the Multiple methods change only this
    /// value and do not touch the transform.
    /// </summary>
    protected Vector3 CurrentScale = Vector3.one;                                    // 현재 크기

    /// <summary>
    /// Overwritten by SetObjectData with the status speed, which drops any earlier multiplier.
    /// </summary>
    public float CurrentSpeed = 1.0f;                                               // 현재 속도      

    /// <summary>
    /// Cached by SetDefaultPosition after the object is placed above its tile.
    /// </summary>
    protected Vector3 CurrentCoordinate = Vector3.zero;                            // 현재 위치
    protected Vector3 LastPosition = Vector3.zero;                                // 이전 위치
    /// <summary>
    /// This value and StopTimeRatio are only stored and returned here; their defaults, 0.95 and
    /// 0.05, add up to 1.
    /// </summary>
    protected float MoveTimeRatio = 0.95f;                                              // 이동 시간의 비율
    protected float StopTimeRatio = 0.05f;                                              // 대기 시간의 비율
    #endregion


    #region Entity Overrides
    public override int GetId()
    {
        // Requires _mapObjectData to be set, as InitMapObject does first.
        return _mapObjectData.Id;
    }

    public override int GetSeqId()
    {
        // An id of ZERO means no object data, so there is no sequence id to report and INVALID is
        // returned.
        if (ZERO == _mapObjectData.Id)
        {
            return INVALID;
        }

        // 아이템의 경우 없을 수 있음
        return _mapObjectData.SeqId;
    }

    /// <summary>
    /// A Dead object skips everything, including pending messages and staged component changes,
    /// which remain stored.
    /// </summary>
    public override void ManagedUpdate()
    {
        // 메시지 처리
        if (HasFlag(StateFlag.Dead))
        {
            return;
        }


        // OnMessage may enqueue further messages; the while loop picks them up in the same pass
        // because it checks Count again after each message.
        if (ZERO < QueuedMessage.Count)
        {
            while (ZERO < QueuedMessage.Count)
            {
                var msg = QueuedMessage.Dequeue();
                OnMessage(msg.RabbitMessage, msg.Object);
            }

            QueuedMessage.Clear();
        }

        // 컴포넌트 처리
        if (ZERO < Components.Count)
        {
            // Only Started components are updated. Dead is checked after that update, so a
            // component that dies during its own update is removed in the same frame.
            var iter = Components.GetEnumerator();
            while (iter.MoveNext())
            {
                var current = iter.Current;

                if (current.Value.IsState(BaseComponent<string, RabbitObject>.ComponentState.Started))
                {

                    current.Value.ManagedUpdate();
                }

                if (current.Value.IsState(BaseComponent<string, RabbitObject>.ComponentState.Dead))
                {
                    _deadComponents.Add(current.Value.GetKey());
                }
            }
        }

        // Staged additions go through the private AddComponent, which skips a key already in
        // Components.
        if (ZERO < _queuedComponents.Count)
        {
            var iter = _queuedComponents.GetEnumerator();

            while (iter.MoveNext())
            {
                var current = iter.Current;
                AddComponent(current.Key, current.Value);
            }

            _queuedComponents.Clear();
        }

        // Removals run after additions. If a key is both dead and staged, the staged add is
        // skipped because the key still exists, and the removal then drops it.
        if (ZERO < _deadComponents.Count)
        {
            var iter = _deadComponents.GetEnumerator();

            while (iter.MoveNext())
            {
                RemoveComponent(iter.Current);
            }

            _deadComponents.Clear();
        }
    }
    #endregion
    /// <summary>
    /// properties
    /// </summary>
    #region Properties
    public MapObjectData MapObjectData => _mapObjectData;

    /// <summary>
    /// Plain assignment; the other members read the map data through this field afterwards.
    /// </summary>
    public void SetMapObjectData(MapObjectData mapObjectData)
    {
        _mapObjectData = mapObjectData;
    }
    #endregion

    #region Initializations
    /// <summary>
    /// The order matters. Map data comes first because SetObjectData reads its roam roads and
    /// GetSeqId reads its id. Options and the index follow, object data is loaded next, and the
    /// subclass hook runs last.
    /// </summary>
    public void InitMapObject(MapObjectData data)
    {
        SetMapObjectData(data);
        SetOptions(data.Options);
        SetIndex(data.Index);
        SetObjectData(data.Id);

        OnInitFinished();
    }

    public virtual void SetObjectData(int id)
    {
        // Loads the shared per-id definition, which supplies the stats, flags, components, sounds
        // and effects applied below.
        ObjectData objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(id);

        // Speed and jump height are stored in the data as integers and converted with PerMil;
        // sight is copied unchanged.
        _status.Speed = BRIVETIXUtil.PerMil(objectData.Speed);
        _status.JumpHeight = BRIVETIXUtil.PerMil(objectData.JumpHeight);
        _status.Sight = objectData.Sight;

        // A null flag list is allowed. Duplicate flags collapse because AddFlag ignores keys that
        // already exist.
        if (null != objectData.StateFlags)
        {
            for (var i = 0; i < objectData.StateFlags.Length; i++)
            {
                AddFlag(objectData.StateFlags[i]);
            }
        }

        // Each key is created, given this object as owner and initialized immediately through
        // AddComponent(string), not staged.
        if (null != objectData.Components && ZERO < objectData.Components.Length)
        {
            for(var i = 0;i<objectData.Components.Length;i++)
            {
                var component = objectData.Components[i];
                AddComponent(component);
            }
        }

        // SoundKeys and EffectKeys are read without a null check, so the data must supply arrays,
        // which may be empty.
        for (var i = 0; i < objectData.SoundKeys.Length; i++)
        {
            ResourceMgr.LoadAudio(objectData.SoundKeys[i]);
        }

        for (var i = 0; i < objectData.EffectKeys.Length; i++)
        {
            RB.EffectMgr.AddPool(objectData.EffectKeys[i]);
        }

        // A Roamer Unity component is attached only when the map data reports roam roads.
        if (_mapObjectData.HasRoamRoads())
        {
            var roamer = GameObject.AddComponent<Roamer>();
            roamer.SetOwner();
        }

        // Runs last, so the current speed starts equal to the base speed loaded above.
        CurrentSpeed = _status.Speed;
    }

    /// <summary>
    /// Hook that InitMapObject calls after all data, index and components are in place; it does
    /// nothing here.
    /// </summary>
    public virtual void OnInitFinished()
    {

    }

    /// <summary>
    /// def 옵션값을 가져옴
    /// </summary>
    public virtual string[] GetOptions()
    {
        // Default: no options. Subclasses override this together with SetOptions.
        return null;
    }

    /// <summary>
    /// def 옵션값을 세팅함
    /// </summary>
    /// <param name="options">설정할 옵션</param>
    protected virtual void SetOptions(string[] options)
    {
    }

    public RabbitObjectStat Status => _status;

    #endregion

    /// <summary>
    /// 위치값을 조작하는 함수들
    /// </summary>
    #region Index

    /// <summary>
    /// 현재 인덱스 값을 갖고 온다.
    /// </summary>
    /// <returns>현재 인덱스</returns>
    public int GetIndex()
    {
        return CurrentIndex;
    }

    /// <summary>
    /// 현재 인덱스 값을 설정한다.
    /// </summary>
    public virtual void SetIndex(int index)
    {
        // Height is looked up for the new index. Every listener is then moved to the same index
        // recursively, which keeps carried or attached objects on this object's tile.
        CurrentIndex = index;

        CurrentHeight = RabbitObjectMgr.MapProperty.GetHeight(CurrentIndex);
        // 감시 대상들도 갱신
        if (null != Listeners)
        {
            for (var i = 0; i < Listeners.Count; i++)
            {
                Listeners[i].SetIndex(index);
            }
        }
    }
    #endregion

    /// <summary>
    /// SubType에 대한 함수
    /// </summary>
    #region SubType
    /// <summary>
    /// 분류 타입 (다른 Rabbit 객체의 Type으로 Data파일에서 구분한다.)
    /// </summary>
    public RabbitObjectType GetObjectType()
    {
        // A result of None is not cached, so the data lookup repeats on every call for such
        // objects.
        if (RabbitObjectType.None == Type)
        {
            Type = GameMgr.DataMgr.ObjectDataMgr.GetData(_mapObjectData.Id).Type;
        }

        return Type;
    }

    /// <summary>
    /// 분류 Type 얻기
    /// </summary>
    public string GetSubType()
    {
        // With id ZERO, or a definition whose ID is ZERO, SubType stays as it was and may be
        // returned as null.
        if (string.IsNullOrEmpty(SubType) &&
            ZERO != _mapObjectData.Id)
        {
            var objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(_mapObjectData.Id);
            if (ZERO != objectData.ID)
            {
                SubType = objectData.SubType;
            }
        }
        return SubType;
    }

    #endregion

    /// <summary>
    /// 공간 객체
    /// </summary>
    #region Coord
    public void SetVelocity(Vector3 velocity)
    {
        // Velocity and AngularVelocity are members of Entity; these methods only pass values
        // through.
        Velocity = velocity;
    }

    public Vector3 GetAngularVelocity()
    {
        return AngularVelocity;
    }

    public void SetAngularVelocity(Vector3 angularVelocity)
    {
        AngularVelocity = angularVelocity;
    }
    #endregion

    #region State
    /// <summary>
    /// 게임 오브젝트 활성화 확인
    /// </summary>
    public bool IsActive()
    {
        // activeInHierarchy is false when any parent is inactive, and the deactivation done by
        // ReserveSleep and Sleep makes this false as well.
        if (null == GameObject)
        {
            return false;
        }

        return GameObject.activeInHierarchy;
    }
    /// <summary>
    /// 시체가 날라가서 동작되면 안될 것들을 멈춰준다.
    /// </summary>
    public void StopAllBehaviour()
    {
        // 가질 수 있는 컴포넌트들

        if (Rigidbody)
        {
            // Physics is frozen by making the body kinematic. StopAllCoroutines also ends the
            // scaling and press coroutines on this object, but SleepNextFrame runs on
            // Persistent.Instance and is not affected.
            Rigidbody.isKinematic = true;
        }
        if (DialogBalloon)
        {
            DialogBalloon.Stop();
        }

        StopAllCoroutines();
    }
    /// <summary>
    /// 투명화된 경우 재질 변환
    /// </summary>
    /// <param name="enable">투명화 활성화 여부</param>
    public virtual void SetTransparent(bool enable)
    {
        // Listeners are updated first, then the subclass hook runs. The material swap happens only
        // when both Renderer and Material exist.
        if (null != Listeners)
        {
            for (var i = 0; i < Listeners.Count; i++)
            {
                Listeners[i].SetTransparent(enable);
            }
        }

        SetTransparentSub(enable);


        if (null == Renderer) return;

        if (null == Material) return;
        // 재질 변경
        if (true == enable)
        {
            // Assigning sharedMaterial swaps the renderer's shared reference and does not create a
            // material instance.
            Renderer.sharedMaterial = TransparentMaterial;
        }
        else
        {
            Renderer.sharedMaterial = Material;
        }
    }

    public virtual void SetTransparentSub(bool enable) { }
    #endregion

    /// <summary>
    /// 컴포넌트 관리
    /// </summary>
    #region Component
    /// <summary>
    /// 일관된 관리 형태를 위한 접근
    /// </summary>
    /// <param name="queue"></param>
    public void EnqueueComponent(QueueData<RabbitComponent> queue)
    {
        // Add stages a component under its own key for the end of ManagedUpdate; a key already
        // staged keeps its first component.
        switch (queue.Command)
        {
            case Command.Add:
                string key = queue.Data.GetKey();
                if (_queuedComponents.ContainsKey(key))
                {
                    break;
                }

                _queuedComponents.Add(key, queue.Data);

                break;
            case Command.Remove:
                break;
        }
    }

    /// <summary>
    /// 컴포넌트를 추가한다.
    /// </summary> 
    public void AddComponent(string key)
    {
        // Existing keys are ignored. The owner is set before Init runs, and the component is
        // stored only after initialization.
        if (Components.ContainsKey(key))
            return;

        var component = RabbitComponent.Create(key);
        component.SetOwner(this);
        component.Init(key);
        Components.Add(key, component);
    }

    public void AddComponent(RabbitComponent component)
    {
        // Same as the string overload, but uses an existing instance and its own key.
        if (Components.ContainsKey(component.GetKey()))
        {
            return;
        }

        component.SetOwner(this);
        component.Init(component.GetKey());
        Components.Add(component.GetKey(), component);
    }

    public bool HasComponent()
    {
        // True when at least one component is registered.
        return (ZERO < Components.Count) ? true : false;
    }

    /// <summary>
    /// Key로 식별된 컴포넌트의 소유 여부를 확인
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool HasComponent(string key)
    {
        if (ZERO < Components.Count)
        {
            return Components.ContainsKey(key);
        }

        return false;
    }

    /// <summary>
    /// 동일 종류의 컴포넌트의 타입을 확인
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="targetSubType"></param>
    /// <returns></returns>
    public bool HasComponent(ComponentSubType subType, string targetSubType)
    {
        // Scans components whose SubType matches, looks up each one's component data by key, and
        // reports whether that data lists targetSubType. For example, a component of the requested
        // subtype whose data lists the target subtype returns true at the first match.
        var iter = Components.GetEnumerator();

        while (iter.MoveNext())
        {
            var current = iter.Current;

            if (subType == current.Value.SubType)
            {
                var data = GameMgr.DataMgr.ComponentDataMgr.GetData(current.Key);

                for (var i = 0; i < data.TargetSubTypes.Length; i++)
                {
                    if (targetSubType == data.TargetSubTypes[i])
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 컴포넌트의 동작을 활성화
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool StartComponent(string key)
    {
        if (HasComponent(key))
        {
            // Returns the component's own Start result; a missing key yields false without
            // throwing.
            return Components[key].Start();
        }

        return false;
    }

    /// <summary>
    /// 컴포넌트의 동작을 정지
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool StopComponent(string key)
    {
        if (HasComponent(key))
        {
            return Components[key].Stop();
        }

        return false;
    }

    public TComponent GetComponent<TComponent>(string key) where TComponent : RabbitComponent
    {
        // Returns null when the key is missing or when the stored component is not a TComponent,
        // because of the as cast.
        if (Components.ContainsKey(key))
        {
            return Components[key] as TComponent;
        }

        return default(TComponent);
    }

    /// <summary>
    /// Unlike the public overload, the dictionary key comes from the caller and can differ from the
    /// component's own GetKey; ManagedUpdate uses the staging key here.
    /// </summary>
    private void AddComponent(string key, RabbitComponent component)
    {
        if (Components.ContainsKey(key))
            return;

        component.SetOwner(this);
        component.Init(key);
        Components.Add(key, component);
    }

    private void RemoveComponent(string key)
    {
        // Terminate runs before the entry is removed; a missing key does nothing.
        if (Components.ContainsKey(key))
        {
            Components[key].Terminate();
            Components.Remove(key);
        }
    }
    #endregion

    /// <summary>
    /// 쪽지 수신경로 처리
    /// </summary>
    #region Listener
    /// <summary>
    /// 쪽지함에 리스너 추가
    /// </summary>
    /// <param name="obj"></param>
    public void AddListener(RabbitObject obj)
    {
        // No duplicate check is made. Adding the same object twice creates two entries in each
        // list, and RemoveListener removes one pair per call.
        Listeners.Add(obj);
        obj.Speakers.Add(this);
    }

    /// <summary>
    /// 쪽지함에 리스너 삭제
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveListener(RabbitObject obj)
    {
        // Both sides of the pairing are removed together, which keeps Listeners and Speakers
        // consistent.
        if (Listeners.Contains(obj))
        {
            Listeners.Remove(obj);
            obj.Speakers.Remove(this);
        }
    }

    /// <summary>
    /// Detaches this object from every sender; Die calls it so a dead object stops receiving
    /// dispatches.
    /// </summary>
    public void RemoveFromSpeakers()
    {
        for (var i = Speakers.Count - 1; i >= 0; i--)
        {
            // Each speaker's RemoveListener also removes it from this object's Speakers list, so
            // the loop runs from the end. The final Clear empties whatever remains.
            Speakers[i].RemoveListener(this);
        }

        Speakers.Clear();
    }
    #endregion

    /// <summary>
    /// 옵저버 디자인 패턴 관련 함수
    /// </summary>
    #region ObserverPattern
    public void EnqueueMessage(string message, RabbitObject obj)
    {
        // Defers delivery until this object's next ManagedUpdate, which is outside any component
        // enumeration in progress.
        var queued = new SpeakMessageData();
        queued.RabbitMessage = message;
        queued.Object = obj;
        QueuedMessage.Enqueue(queued);
    }

    public void DispatchMessage(string message, RabbitObject obj = null)
    {
        // This object always handles its own message, even when Dead. Listeners are skipped when
        // they are the sender, inactive, Dead or flagged CheckIgnore. For example, dispatching
        // with obj equal to listener A reaches this object and all other live listeners, but not
        // A.
        OnMessage(message, obj);

        for (var i = 0; i < Listeners.Count; i++)
        {
            var listener = Listeners[i];
            if (listener == obj)
            {
                continue;
            }

            if (false == listener.IsActive())
            {
                continue;
            }

            if (listener.HasFlag(StateFlag.Dead))
            {
                continue;
            }

            // 현재 프레임에 죽을 예정인 객체를 체크하는 걸 무시
            if (listener.HasFlag(StateFlag.CheckIgnore))
            {
                continue;
            }

            listener.OnMessage(message, obj);
        }
    }

    public void OnMessage(string message, RabbitObject obj)
    {
        switch (message)
        {
            // On GameReady the tile at CurrentIndex becomes both the target and the last target
            // tile. Without a tile the index becomes INVALID and the tiles stay unset.
            case "GameReady":
                // 감지 위치에 들어갔음을 알림
                var tile = TileMgr.GetTile(CurrentIndex);
                if (null != tile)
                {
                    SetTargetTile(tile);
                    SetLastTargetTile(TargetTile);
                }
                else
                {
                    CurrentIndex = INVALID;
                }
                break;
        }

        OnMessageSub(message, obj);

        // Dictionary enumeration throws if Components changes during it, which is why
        // ManagedUpdate defers its additions and removals.
        var iter = Components.GetEnumerator();
        while (iter.MoveNext())
        {
            iter.Current.Value.OnMessage(message, obj);
        }
    }

    public virtual void OnMessageSub(string message, RabbitObject obj)
    {
    }
    #endregion

    /// <summary>
    /// 상태 확인자
    /// </summary>
    #region StateFlag
    /// <summary>
    /// 등록된 상태 초기화 후 상태를 부여한다.
    /// </summary>
    /// <param name="flag">부여할 속성</param>
    public void SetFlag(StateFlag flag)
    {
        // Clears every flag first, including Dead and Player, so only the given flag remains.
        RabbitObjectState.Clear();
        AddFlag(flag);
    }

    /// <summary>
    /// flag가 포함되어 있는지 확인
    /// </summary>
    /// <param name="flag">확인할 속성</param>
    /// <returns>해당 속성이 있으면 true, 없으면 false</returns>
    public bool HasFlag(StateFlag flag)
    {
        return (RabbitObjectState.ContainsKey(flag) == true);
    }

    /// <summary>
    /// StateFlag를 등록을 확인하고 없으면 등록
    /// </summary>
    /// <param name="flag">추가할 상태</param>
    public void AddFlag(StateFlag flag)
    {
        // Adding an existing flag does nothing, so repeated AddFlag calls need only one RemoveFlag
        // to undo.
        if (RabbitObjectState.ContainsKey(flag) == true)
        {
            return;
        }
        RabbitObjectState.Add(flag, 0);
    }

    /// <summary>
    /// flag 등록을 삭제
    /// </summary>
    /// <param name="flag">삭제할 상태</param>
    public void RemoveFlag(StateFlag flag)
    {
        // Removing an absent flag does nothing.
        RabbitObjectState.Remove(flag);
    }

    /// <summary>
    /// 디버그 용 상태 확인자
    /// </summary>
    public void FlagChecker()
    {
        // Builds one line for each StateFlag value, prefixed "O: " when the flag is set and "X: "
        // when it is not.
        var flags = System.Enum.GetValues(typeof(StateFlag));
        var builder = new StringBuilder();
        foreach (var item in flags)
        {
            if (HasFlag((StateFlag)item))
            {
                builder.Append("O: " + item.ToString());
            }
            else
            {
                builder.Append("X: " + item.ToString());
            }
            builder.Append("\n");
        }
    }
    #endregion

    /// <summary>
    /// 사이즈 관련 객체
    /// </summary>
    #region Size
    /// <summary>
    /// 현재 크기
    /// </summary>
    public int GetCurrentScaleRatio()
    {
        return CurrentScaleRatio;
    }
    /// <summary>
    /// 현재 비율을 곱해주기
    /// </summary>
    public void MultipleScaleRatio(int ratio)
    {
        // Multiplying before dividing keeps integer precision. For example, 1000 with ratio 500
        // becomes 500000 and then 500. Only the stored values change; SetScaleInstant or
        // StartScaling applies them. The product must stay within int range.
        CurrentScaleRatio *= ratio;
        CurrentScaleRatio /= 1000;
        CurrentScale *= BRIVETIXUtil.PerMil(ratio);
    }
    public void MultipleScaleRatio(Vector3 ratio)
    {
        // This per-axis version leaves CurrentScaleRatio unchanged and does not touch the
        // transform.
        CurrentScale.x *= ratio.x;
        CurrentScale.y *= ratio.y;
        CurrentScale.z *= ratio.z;
    }
    /// <summary>
    /// 현재 비율을 나눠주기
    /// </summary>
    public void DivideScaleRatioInstant(int ratio)
    {
        // Inverse of the integer multiply: 500 with ratio 500 becomes 500000 and then 1000. A
        // ratio of zero throws an integer division exception. The result is applied to the
        // transform at once.
        CurrentScaleRatio *= 1000;
        CurrentScaleRatio /= ratio;
        CurrentScale /= BRIVETIXUtil.PerMil(ratio);
        Transform.localScale = CurrentScale;
    }

    public void DivideScaleRatioInstant(Vector3 ratio)
    {
        // Undoes the vector multiply per axis and applies the scale at once; PressProcess pairs
        // the two calls.
        CurrentScale.x /= ratio.x;
        CurrentScale.y /= ratio.y;
        CurrentScale.z /= ratio.z;
        Transform.localScale = CurrentScale;
    }
    /// <summary>
    /// 현재 비율로 크기 바꾸기
    /// </summary>
    public void SetScaleInstant()
    {
        Transform.localScale = CurrentScale;
    }
    public void SetScalingTime(int time)
    {
        // Converts an integer duration with PerMil; it takes effect on the next StartScaling.
        ScalingTime = BRIVETIXUtil.PerMil(time);
    }
    public void StartScaling()
    {
        // The animation starts from whatever scale the transform shows now, including a scale left
        // partway by an interrupted animation.
        StartedScale = Transform.localScale;
        if (null != _scaleCoroutine)
        {
            StopCoroutine(_scaleCoroutine);
            _scaleCoroutine = null;
        }

        _scaleCoroutine = StartCoroutine(UpdateScale());
    }
    IEnumerator UpdateScale()
    {
        // Lerp clamps its factor to 1. For example, with ScalingTime 0.5 and steps of 0.2, the
        // factors are 0.4, 0.8 and 1.2, which is clamped to 1. With ScalingTime zero the loop
        // never runs and the transform keeps its starting scale.
        var elapsedTime = 0.0f;
        while (elapsedTime < ScalingTime)
        {
            elapsedTime += TimeMgr.GetTimeDelta();
            Transform.localScale = Vector3.Lerp(StartedScale, CurrentScale, elapsedTime / ScalingTime);

            yield return null;
        }

        // Resetting to zero means a later StartScaling animates only after SetScalingTime is
        // called again.
        ScalingTime = 0.0f;
    }
    #endregion

    /// <summary>
    /// 위치 관련 객체
    /// </summary>
    #region Position
    /// <summary>
    /// 바닥까지 변했는지 아닌지
    /// </summary>
    public bool IsFloorChanged
    {
        get
        {
            return FloorChanged;
        }
        set
        {
            FloorChanged = value;
        }
    }
    // 기본 위치
    public Vector3 Coordinate
    {
        get
        {
            return CurrentCoordinate;
        }
        set
        {
            CurrentCoordinate = value;
        }
    }
    public Vector3 PrevPosition
    {
        get
        {
            return LastPosition;
        }

        set
        {
            LastPosition = value;
        }
    }
    public void SetMoveTimeRatio(float moveTimeRatio = 0.95f, float stopTimeRatio = 0.05f)
    {
        MoveTimeRatio = moveTimeRatio;
        StopTimeRatio = stopTimeRatio;
    }
    public float GetMoveTimeRatio()
    {
        return MoveTimeRatio;
    }
    public float GetStopTimeRatio()
    {
        return StopTimeRatio;
    }
    /// <summary>
    /// 위치 리셋
    /// </summary>
    public void ResetPosition()
    {
        // 이동중인 상태의 문제의 방지를 목적으로 사용
        if (HasFlag(StateFlag.Dead))
        {
            return;
        }
        CMovement movement = GetComponent<CMovement>("Move");
        if (null != movement)
        {
            movement.Reset();
        }
        SetPosition(GetTargetPosition());
    }
    /// <summary>
    /// 무전이동으로 위치를 잡을 때
    /// (주의!, 교차점 처리, 타일 배치의 고려 안됨)
    /// </summary>
    /// <param name="pos"></param>
    public virtual void SetPosition(Vector3 pos)
    {
        // Sets the world position directly, with no tile reservation or index change.
        Transform.position = pos;
    }
    public virtual void SetDefaultPosition()
    {
        // Places the object one unit above the tile at CurrentIndex; with no tile, nothing
        // changes.
        var tile = TileMgr.GetTile(CurrentIndex);
        if (null != tile)
        {
            var pos = tile.Transform.position;
            SetPosition(new Vector3(pos.x, pos.y + 1.0f, pos.z));
            CurrentCoordinate = Transform.position;
        }
    }
    #endregion

    /// <summary>
    /// 높이 관련 객체
    /// 정확하게는 높이 관련 객체부터 타일, 마스크맵, 레이어 등 맵 상의 개체 관련 연산이다.
    /// </summary>
    #region Height
    // 점프 높이 확인
    public int GetJumpHeight()
    {
        // The float jump height is truncated, so 1.9 gives 1.
        return (int)_status.JumpHeight;
    }
    // 점프 높이 변경
    public void SetJumpHeight(float jumpHeight)
    {
        _status.JumpHeight = jumpHeight;
    }
    // 현재 높이 확인
    public int GetCurrentHeight()
    {
        return CurrentHeight;
    }
    #endregion

    /// <summary>
    /// 속도 관련 객체
    /// </summary>
    #region Speed
    public void SetMoveState(MoveState moveState)
    {
        CurrentMoveState = moveState;
    }
    public bool IsMoveState(MoveState moveState)
    {
        if (CurrentMoveState == moveState)
        {
            return true;
        }
        return false;
    }
    public float GetCurrentSpeed()
    {
        return CurrentSpeed;
    }
    public void SetCurrentSpeed(float speed)
    {
        CurrentSpeed = speed;
    }
    /// <summary>
    /// This method and DivideCurrentSpeed are inverses; dividing by zero gives an infinite speed.
    /// </summary>
    public void MultipleCurrentSpeed(float speedRatio)
    {
        CurrentSpeed *= speedRatio;
    }
    public void DivideCurrentSpeed(float speedRatio)
    {
        CurrentSpeed /= speedRatio;
    }
    public virtual void ResetCurrentSpeed()
    {

    }
    #endregion

    /// <summary>
    /// 이동관련 객체
    /// </summary>
    #region Move
    public bool CanMove()
    {
        // All four checks must pass: Idle state, no CanNotMove flag, not Dead, and the game
        // currently playing.
        if (MoveState.Idle != CurrentMoveState)
        {
            return false;
        }

        if (HasFlag(StateFlag.CanNotMove))
        {
            return false;
        }

        if (HasFlag(StateFlag.Dead))
        {
            return false;
        }

        if (false == GameMgr.IsPlay())
        {
            return false;
        }


        return true;
    }
    /// <summary>
    /// obj에 의해 밀리는가?
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public virtual bool CanPushBy(RabbitObject obj)
    {
        // This object needs CanPushBy and the pusher needs CanPush. This object must also be idle,
        // and the height gap between the two indices must not exceed the pusher's jump height. For
        // example, a gap of 2 against a jump height of 1 refuses the push.
        if (HasFlag(StateFlag.CanPushBy) &&
            obj.HasFlag(StateFlag.CanPush))
        {
            if (false == IsMoveState(MoveState.Idle))
            {
                return false;
            }

            var heightAbs = RabbitObjectMgr.MapProperty.CalcHeightAbs(GetIndex(), obj.GetIndex());
            if (obj.GetJumpHeight() < heightAbs)
            {
                return false;
            }

            return true;
        }

        return false;
    }
    /// <summary>
    /// 견고한 벽을 부숴뜨릴 수 있는가?
    /// </summary>
    /// <returns></returns>
    public virtual bool CanBreakBy(RabbitObject target)
    {
        // Default: nothing can break this object.
        return false;
    }
    /// <summary>
    /// 이동할 수 없는 타일인가? 
    /// </summary>
    /// <returns></returns>
    public virtual bool IsClosed(int fromIndex, int toIndex, DirectionType toDir)
    {
        return TileMgr.IsClosed(fromIndex, toIndex, toDir);
    }
    /// <summary>
    /// 타겟 타일
    /// </summary>
    /// <returns></returns>
    public virtual Vector3 GetTargetPosition()
    {
        // Throws if TargetTile has not been set.
        return TargetTile.Transform.position;
    }
    /// <summary>
    /// 층 확인
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public virtual void FloorCheck(int index)
    {
        // Must run before SetIndex, because it compares the destination with the old CurrentIndex.
        // Any nonzero height difference marks a floor change.
        int height = RabbitObjectMgr.MapProperty.CalcHeightAbs(index, CurrentIndex);
        FloorChanged = (ZERO == height) ? false : true;
    }
    /// <summary>
    /// 지정한 목표 인덱스로 이동시킴
    /// </summary>
    /// <param name="index">목표 인덱스</param>
    public virtual void MoveToIndex(int index)
    {
        // TargetTile still refers to the tile being left, because ReserveNextIndexToMove calls
        // this through MoveProcess before SetTargetTile. OnLeave is therefore dispatched to the
        // old tile after the new one is reserved.
        FloorCheck(index);

        SetIndex(index);

        // 여기를 움직임 시점이라고 예약함
        TileMgr.GetTile(index).AddReserver(this);
        TargetTile.DispatchMessage("OnLeave", this);

        // 사운드
        PlaySound("FX_Move");
    }
    /// <summary>
    /// 지정한 방향을 보게 회전
    /// </summary>
    /// <param name="type">타입</param>
    public void SetSpinDirection(DirectionType type)
    {
        if (DirectionType.None == type)
        {
            return;
        }

        // The rotation is applied before the directions are updated, so LastDirection holds the
        // facing that was replaced.
        Transform.localRotation = Quaternion.Euler(GetRotationByDirection(type));
        LastDirection = CurrentDirection;
        CurrentDirection = type;
    }
    protected Vector3 GetRotationByDirection(DirectionType type)
    {
        switch (type)
        {
            // 로테이션 값은 반대로 들어가야한다. (up 방향 270도:앞)
            // up 값은 Y축 회전 값
            case DirectionType.Forward:
                // Yaw mapping: Forward 270, Back 90, Left 180, Right 0 degrees. Up, Down and other
                // values fall through to zero rotation.
                return Vector3.up * 270.0f;
            case DirectionType.Back:
                return Vector3.up * 90.0f;
            case DirectionType.Left:
                return Vector3.up * 180.0f;
            case DirectionType.Right:
                return Vector3.up * 0.0f;
            default:        // Up, Down 이면
                break;
        }

        return Vector3.zero;
    }
    protected DirectionType GetDirectionByRotate()
    {
        // Unity's Quaternion equality is approximate, so small rotation errors still match. Any
        // other facing returns None.
        if (Transform.localRotation == Quaternion.Euler(Vector3.up * 270.0f))
        {
            return DirectionType.Forward;
        }
        else if (Transform.localRotation == Quaternion.Euler(Vector3.up * 90.0f))
        {
            return DirectionType.Back;
        }
        else if (Transform.localRotation == Quaternion.Euler(Vector3.up * 180.0f))
        {
            return DirectionType.Left;
        }
        else if (Transform.localRotation == Quaternion.Euler(Vector3.up * 0.0f))
        {
            return DirectionType.Right;
        }

        return DirectionType.None;
    }
    #endregion

    /// <summary>
    /// 강제이동 관련 객체
    /// </summary>
    #region ForceMove
    /// <summary>
    /// 강제이동으로 인해 겹치게 될 때 무시할 이동 방향
    /// </summary>
    /// <param name="toDir"></param>
    /// <returns></returns>
    public virtual bool CanForceMove(DirectionType toDir)
    {
        // Resolves the actual destination first, which may be a tile found by SeekTile, and then
        // applies the normal move checks.
        var nextIndex = CalcIndexToMove(toDir);

        return CanMoveToIndex(nextIndex);
    }

    public virtual bool ForceMove(RabbitObject cause, DirectionType toDir)
    {
        // ForceMoving is added but never removed in this method. Any pathfinder route is
        // discarded. On a failed reservation TryMove still sets the Moving state, and false is
        // returned.
        AddFlag(StateFlag.ForceMoving);

        var pathfinder = GetComponent<CPathfinder>("Pathfinder");
        if (null != pathfinder)
        {
            pathfinder.Reset();
        }

        var nextIndex = CalcIndexToMove(toDir);
        if (false == ReserveNextIndexToMove(nextIndex))
        {
            TryMove();
            return false;
        }

        // 방향 설정 후 이동
        CurrentDirection = toDir;


        return true;
    }
    #endregion

    public virtual void TryMove()
    {
        // 튈 때 움직임이 순간이라 계산 안됨을 방지
        LastPosition = Transform.position;

        SetMoveState(MoveState.Moving);
    }

    public DirectionType GetLastDirection()
    {
        // Returns CurrentDirection, which is the direction set by the latest SetSpinDirection or
        // ForceMove.
        return CurrentDirection;
    }

    /// <summary>
    /// 현재 움직이는 중인 객체를 찾는다.
    /// </summary>
    /// <returns></returns>
    public virtual RabbitObject GetMovingObject()
    {
        // If this object is not moving, the search passes to its target tile, which must be set.
        if (IsMoveState(MoveState.Moving))
        {
            return this;
        }

        return TargetTile.GetMovingObject();
    }
    /// <summary>
    /// 타겟 타일 반환
    /// </summary>
    /// <returns></returns>
    public Tile GetTargetTile()
    {
        return TargetTile;
    }
    public Tile GetLastTargetTile()
    {
        return LastTargetTile;
    }
    public virtual void SetTargetTile(Tile tile)
    {
        TargetTile = tile;
    }
    public virtual void SetLastTargetTile(Tile tile)
    {
        LastTargetTile = tile;
    }

    /// <summary>
    /// 실제 타일로의 이동처리 : 이동 Actor마다 처리가 다를 수 있는데 이건 무시할 것
    /// </summary>
    #region RealMove

    /// <summary>
    /// 예약 방식으로 이동 후 갈 곳을 리턴
    /// </summary>
    /// <param name="toDir"></param>
    /// <returns>이동하고 도달하려는 목표 인덱스</returns>
    /// 
    /*
     * 가려는 방향에 벽이 막혀 있을 수 있으므로, 진행 방향을 해석하려면 여러가지 처리가 필요하다.
     * 따라서, 방향을 그대로 이동하는 것이 아니라 대상 RabbitObject로 방향 해석을 넘겨서 처리 결과를 얻어야한다.
     */
    public int CalcIndexToMove(DirectionType toDir)
    {
        // Returns INVALID when the map has no neighbor in that direction. The neighbor is used as
        // is when MoveTester accepts it; otherwise SeekTile looks for an alternative within the
        // jump height.
        var expectedIndex = RabbitObjectMgr.MapProperty.GetDirectedIndex(toDir, CurrentIndex);
        if (INVALID == expectedIndex)
        {
            return INVALID;
        }

        if (MoveTester.TestMoveTo(this, CurrentIndex, expectedIndex, toDir))
        {
            return expectedIndex;
        }

        return SeekTile(CurrentIndex, expectedIndex, toDir);
    }

    public virtual Vector3 MoveProcess(int index)
    {
        // 이동전 타일 위치 캐싱
        var curPos = TargetTile.Transform.position;

        // 이동 위치
        var nextPos = TileMgr.GetTile(index).Transform.position;

        // 방금 이동한 거리
        var distance = nextPos - curPos;

        MoveToIndex(index);

        return distance;
    }

    protected virtual int SeekTile(int fromIndex, int toIndex, DirectionType toDir)
    {
        // MoveTester receives the truncated jump height, so fractional jump heights round down
        // when the tile is sought.
        toIndex = MoveTester.SeekTile(this, fromIndex, toIndex, toDir, GetJumpHeight());

        return toIndex;
    }

    /// <summary>
    /// 이동할 수 있는지 검출
    /// </summary>
    /// <param name="index"></param>
    /// <param name="toDir"></param>
    /// <returns>true:이동 가능, false:이동 불가</returns>
    protected virtual bool CanMoveToIndex(int index)
    {
        // 특정 상태에서는 이동할 수 없다
        if (false == CanMove())
        {
            return false;
        }

        if (false == LastTargetTile.CanLeave())
        {
            return false;
        }


        // IsValidTile returns an index-like int, and INVALID signals failure.
        if (TileMgr.IsValidTile(index) == INVALID)
        {
            return false;
        }
        // 목표 지점이 멀리있는 타일인지 체크

        if (false == RabbitObjectMgr.MapProperty.IsNear(index, GetIndex()))
        {
            return false;
        }
        // 목표 지점을 향해 이동할 수 있는지 체크
        DirectionType toDir = RabbitObjectMgr.MapProperty.CalcNearDirection(CurrentIndex, index);
        if (false == TileMgr.GetTile(index).CanPlaceTo(this, toDir))
        {
            return false;
        }

        return true;
    }
    public virtual bool ReserveNextIndexToMove(int index)
    {
        // Nothing changes unless every check passes. After that, the order is MoveProcess, which
        // reserves the tile and dispatches OnLeave to the old tile, then the new TargetTile, then
        // reparenting and TryMove.
        if (false == CanMoveToIndex(index))
        {
            return false;
        }

        MoveProcess(index);

        SetTargetTile(TileMgr.GetTile(index));

        // Parenting to the tile makes the object follow any movement of that tile.
        Transform.SetParent(TargetTile.Transform);

        // 튈 때 움직임이 순간이라 계산 안됨을 방지
        TryMove();

        return true;
    }

    #endregion

    /// <summary>
    /// 공격 관련 객체
    /// </summary>
    #region Attack
    public virtual bool CanAttack()
    {
        // Pressed overrides CanAttack, so a flattened object cannot attack until PressProcess
        // removes the flag.
        if (HasFlag(StateFlag.Pressed))
        {
            return false;
        }

        return HasFlag(StateFlag.CanAttack);
    }
    #endregion


    #region Stats
    public void Die()
    {
        // Repeated calls do nothing. Death freezes behaviour, moves the object under MapRoot so it
        // no longer follows a tile, detaches it from its speakers, and then runs the subclass
        // hook.
        if (HasFlag(StateFlag.Dead))
            return;

        AddFlag(StateFlag.Dead);
        StopAllBehaviour();
        Transform.SetParent(RabbitObjectMgr.MapRoot);
        RemoveFromSpeakers();
        DieSub();
    }
    protected virtual void DieSub()
    {
    }
    #endregion

    #region Scene

    public void SmartSleep(float sleepDelay = 5.0f, System.Action onActiveAction = null)
    {
        // An active object waits out the delay in a coroutine and runs the callback at once. An
        // inactive one cannot run coroutines, so it is reserved for sleep and the callback is
        // never invoked.
        if (true == IsActive())
        {
            StartCoroutine(SleepDelay(sleepDelay));
            onActiveAction?.Invoke();
        }
        else
        {
            ReserveSleep();
        }
    }

    IEnumerator SleepDelay(float delay = 5.0f)
    {
        // Counts the delay with TimeMgr's delta rather than real time, then puts the object to
        // sleep.
        var elapsedTime = 0.0f;
        while (elapsedTime < delay)
        {
            elapsedTime += TimeMgr.GetTimeDelta();
            yield return null;
        }

        Sleep();
    }

    /// <summary>
    /// 현재 프레임에서는 문제가 없도록 처리
    /// </summary>
    public void ReserveSleep()
    {
        // CheckIgnore makes DispatchMessage skip this object for the rest of the frame. The
        // coroutine runs on Persistent.Instance because a deactivated GameObject cannot host
        // coroutines.
        AddFlag(StateFlag.CheckIgnore);
        GameObject.SetActive(false);
        Persistent.Instance.StartCoroutine(SleepNextFrame());
    }
    IEnumerator SleepNextFrame()
    {
        // Waiting for the end of the frame lets other code finish this frame before Die runs.
        yield return new WaitForEndOfFrame();
        Sleep();
    }

    private void Sleep()
    {
        // Die is called when needed, so a sleeping object is always flagged Dead; the body is then
        // frozen and the object deactivated.
        if (!HasFlag(StateFlag.Dead))
        {
            Die();
        }

        if (Rigidbody)
        {
            Rigidbody.isKinematic = true;
        }
        GameObject.SetActive(false);
    }
    #endregion

    #region Animations
    public void AddExplosionForce(Vector3 pos, float force = 200.0f)
    {
        if (Rigidbody)
        {
            // The body is made non-kinematic so the force applies. Integer Random.Range excludes
            // its maximum, so the radius is 10 to 19. The torque is scaled from the blast position
            // itself.
            Rigidbody.isKinematic = false;
            Rigidbody.AddExplosionForce(force, pos, Random.Range(10, 20), 100);
            Rigidbody.AddTorque(pos * 20);
        }
    }

    public void AddTorque(Vector3 pos, DirectionType direction)
    {
        if (Rigidbody)
        {
            Rigidbody.isKinematic = false;
            // This is a smaller knock: force 100 and radius 2 to 4. The spin axis comes from the
            // direction's cross vector.
            Rigidbody.AddExplosionForce(100.0f, pos, Random.Range(2, 5), 50);
            Rigidbody.AddTorque(MapProperty.GetCrossVectorByDirection(direction) * 20);
        }
    }

    public void Bump(RabbitObject obj)
    {
        // The knock comes from the other object's position and facing, followed by a sound and a
        // star effect on this transform.
        AddTorque(obj.Transform.position, obj.GetLastDirection());
        PlaySound("FX_Collision");

        RB.EffectMgr.PlayEffect(EffectKey.Eff_BumpStar, Transform);
    }

    public virtual void Explode(Vector3 pos)
    {
        // Exploding and ExplodeIgnore both block the explosion, so each object explodes at most
        // once. A CanBurnOut object vanishes next frame. Any other object is thrown with force 700
        // and sleeps after 5 seconds; ExplodeSub runs immediately only if the object is active.
        if (HasFlag(StateFlag.Exploding))
            return;

        if (HasFlag(StateFlag.ExplodeIgnore))
            return;

        AddFlag(StateFlag.Exploding);
        Die();
        if (HasFlag(StateFlag.CanBurnOut))
        {
            ReserveSleep();
        }
        else
        {
            AddExplosionForce(pos, 700);
            SmartSleep(5.0f, () => ExplodeSub(pos));
        }

        PlaySound("FX_Bomb");
    }

    public virtual void ExplodeSub(Vector3 pos) { }

    public virtual void Break(RabbitObject obj)
    {
        // Die runs before the forces; StopAllBehaviour makes the body kinematic, and
        // AddExplosionForce then makes it dynamic again.
        Die();
        AddExplosionForce(obj.Transform.position, 1);
        AddTorque(Transform.position, obj.GetLastDirection());
        SmartSleep(5.0f, null);
    }

    public virtual void Press()
    {
        // A second press while pressed does nothing. CanNotMove blocks movement until PressProcess
        // ends.
        if (HasFlag(StateFlag.Pressed))
        {
            return;
        }

        AddFlag(StateFlag.Pressed);

        AddFlag(StateFlag.CanNotMove);
        StartCoroutine(PressProcess());

        PlaySound("FX_Press");


        RB.EffectMgr.PlayEffect(EffectKey.Eff_BumpStar, Transform);
    }

    IEnumerator PressProcess()
    {
        // The Y scale is multiplied by 0.1 and later divided back, so (1,1,1) becomes (1,0.1,1)
        // and returns to (1,1,1). The wait uses the client config's press time, and OnStop is
        // delivered through the queue with the player object as sender.
        var pressedScale = new Vector3(1.0f, 0.1f, 1.0f);
        MultipleScaleRatio(pressedScale);
        SetScaleInstant();

        var pos = Transform.localPosition;
        pos.y = 1.0f;
        Transform.localPosition = pos;

        var duration = BRIVETIXUtil.PerMil(GameMgr.ClientConfigData.PressTime);

        var elapsedTime = 0.0f;
        while (elapsedTime < duration)
        {
            elapsedTime += TimeMgr.GetTimeDelta();
            yield return null;
        }

        DivideScaleRatioInstant(pressedScale);

        RemoveFlag(StateFlag.CanNotMove);
        RemoveFlag(StateFlag.Pressed);

        EnqueueMessage("OnStop", Mediator.Player.PlayerObject);
    }
    #endregion

    #region Carry
    /// <summary>
    /// 캐시상자 안의 객체 Transform
    /// </summary>
    /// <param name="obj">먹일 객체</param>
    public void Carry(RabbitObject obj, Vector3 position, Vector3 rotation)
    {
        // The carried object is reparented under this one with unit local scale and the given
        // local pose, so it moves with the carrier.
        var target = obj.Transform;
        target.SetParent(Transform);
        target.localRotation = Quaternion.Euler(rotation);
        target.localScale = Vector3.one;
        target.localPosition = position;
    }
    #endregion

    #region Dialog
    public DialogBalloon GetDialog()
    {
        return DialogBalloon;
    }

    protected void InitDialog()
    {
        // The dialog prefab is parented to this object, and DialogBalloon is set only when the
        // prefab carries that component.
        var dialog = ResourceMgr.LoadPrefab("Prefab/UI/Dialog");

        dialog.transform.SetParent(Transform);
        if (dialog)
        {
            DialogBalloon = dialog.GetComponent<DialogBalloon>();
            if (DialogBalloon)
            {
                DialogBalloon.Init();
            }
        }
    }
    #endregion

    #region Eat & Carry

    public virtual void Eaten(RabbitObject obj)
    {
        // Roles are reversed: obj eats this object with the default 1.5 second delay.
        obj.Eat(this, 1.5f);
    }

    public void Eat(RabbitObject obj, float sleepDelay = 1.5f)
    {
        // The victim dies first and loses its "Collision" component immediately, not through the
        // staged queue. A Player victim is only bumped; any other victim sleeps after the delay
        // and is carried 1.5 units up, rotated 180 degrees about Z.
        obj.Die();

        obj.RemoveComponent("Collision");
        if (true == obj.HasFlag(StateFlag.Player))
        {
            obj.Bump(this);
        }
        else
        {
            obj.SmartSleep(sleepDelay);
            Carry(obj, new Vector3(0.0f, 1.5f, 0.0f), Vector3.forward * 180.0f);

            // 플레이어였으면 대화창을 띄우지 않음
            if (false == HasFlag(StateFlag.Player))
            {
                // 먹은 사람이 대화를 함
                DialogBalloon.Dialog(Emotion.Happy, true, 1.5f);

                // 일정 시간동안 멈춤
                AddFlag(StateFlag.CanNotMove);
                StartCoroutine(CoroutineMgr.While(sleepDelay, null, () =>
                {
                    RemoveFlag(StateFlag.CanNotMove);
                    EnqueueMessage("OnStop", Mediator.Player.PlayerObject);
                }));
            }

            PlaySound("FX_Eat");
        }

    }
    #endregion

    #region Sound & Effect
    protected void PlaySound(int index)
    {
        // Indices past the end of SoundKeys are ignored without a sound.
        var objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(_mapObjectData.Id);


        if (index < objectData.SoundKeys.Length)
        {
            PlaySound(objectData.SoundKeys[index]);
        }
    }

    protected void PlaySound(string key)
    {
        // Plays at this transform's current world position.
        Persistent.SoundMgr.Play3D(key, transform.position);
    }

    public Effect GetEffect(int index, Transform parent)
    {
        var objectData = GameMgr.DataMgr.ObjectDataMgr.GetData(_mapObjectData.Id);

        // Returns null when the data has no effect keys or the index is out of range.
        if (null == objectData.EffectKeys || objectData.EffectKeys.Length <= index)
        {
            return null;
        }
        EffectKey key = objectData.EffectKeys[index];
        var effect = EffectMgr.GetEffect(key);
        // Passing false keeps the effect's local pose, so it lands relative to the parent.
        effect.transform.SetParent(parent, false);
        return effect;
    }

    public void PlayEffect(int index, Transform parent)
    {
        // Nothing plays when GetEffect returns null.
        var effect = GetEffect(index, parent);
        if (null != effect)
        {
            effect.Play();
        }
    }

    #endregion
}
