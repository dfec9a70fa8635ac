/*
 * Runs a set of configured trigger events when a qualifying object enters the zone. GetOptions
 * saves the zone, its options and its events as a string array. SetOptions rebuilds them, using
 * Create to turn each saved entry into an event object. The collider stays off until GameStart;
 * after that, entry is caught either through the OnArrive message or through Unity's
 * OnTriggerEnter, chosen by Options.IsOnArrive. Both paths go through Trigger, which filters the
 * object before running every event, and ManagedUpdate ticks each event on every update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using DataClass;
using UnityEngine;

namespace RB
{
    /// <summary>
    /// Compares TriggerEvent values directly and hashes each by its integer value, so a value of 3
    /// hashes to 3. The Events dictionary uses it as its key comparer.
    /// </summary>
    public struct TriggerEventComparer : IEqualityComparer<TriggerEvent>
    {
        public bool Equals(TriggerEvent lhs, TriggerEvent rhs)
        {
            return (lhs == rhs);
        }

        public int GetHashCode(TriggerEvent value)
        {
            return (int)value;
        }
    }

    /// <summary>
    /// 트리거 영역.
    /// 조건을 만족하는 객체가 진입하면 등록된 트리거 이벤트들을 실행합니다.
    /// </summary>
    public sealed class TriggerZone : StaticObject
    {
        /// <summary>
        /// Trigger 발동 여부.
        /// </summary>
        [Header("Trigger Event Things")]
        public bool IsTriggered;

        /// <summary>
        /// 트리거 옵션.
        /// </summary>
        [Header("Options")]
        public TriggerZoneOption Options;

        /// <summary>
        /// 트리거 이벤트들.
        /// </summary>
        public Dictionary<TriggerEvent, ITriggerEvent> Events = new Dictionary<TriggerEvent, ITriggerEvent>(new TriggerEventComparer());

        /// <summary>
        /// 초기화가 끝났을 때 호출.
        /// </summary>
        public override void OnInitFinished()
        {
            // With IsOnArrive set, this removes the same CheckIgnore flag that Megaphone and Slime
            // add after an arrival.
            if(Options.IsOnArrive) RemoveFlag(StateFlag.CheckIgnore);
            // 참조를 했을 때 문제가 발생할 수 있으니까 안전하게 null 체크를 해줍니다.
            if (Persistent.Instance)
            {
                // The marker renderer is hidden in play scenes and stays visible in the map edit
                // scene.
                if (Persistent.SceneMgr.CurrentScene.GetSceneType() != SceneType.MapEditScene.ToString() &&
                Renderer)
                {
                    Renderer.enabled = false;
                }
            }
            // The collider stays off until the GameStart message turns it on, so OnTriggerEnter
            // cannot fire before the game starts.
            BoxCollider.enabled = false;
        }

        /// <summary>
        /// 옵션 배열을 읽어와서 ObjectData 리스트에 넣는다.
        /// </summary>
        /// <returns></returns>
        public override string[] GetOptions()
        {
            // The array layout follows the Option enum: center at 0, size at 1, the
            // TriggerZoneOption at 2, then one TriggerEventData per event from index 3, holding
            // the event type and that event's own JSON. A zone with two events yields five
            // entries.
            List<string> options = new List<string>();

            // Collider Size & Center >> Point3
            options.Add(ClassSerializer.ToJson(new Point3(BoxCollider.center)));
            options.Add(ClassSerializer.ToJson(new Point3(BoxCollider.size)));
            options.Add(ClassSerializer.ToJson(this.Options));
            foreach(var item in Events)
            {
                TriggerEventData triggerEventData = new TriggerEventData();
                triggerEventData.EventType = item.Key;
                triggerEventData.Data = item.Value.ToJson();
                options.Add(ClassSerializer.ToJson(triggerEventData));
            }
            return options.ToArray();
        }

        /// <summary>
        /// 옵션 값으로 오브젝트 설정.
        /// </summary>
        /// <param name="options">읽어온 문자열.</param>
        protected override void SetOptions(string[] options)
        {
            if (options == null)
            {
                return;
            }
            else
            {
                // Collider values and the TriggerZoneOption (index 2) are read only when there are
                // options; events from index 3 onward.
                if(0 < options.Length)
                {
                    // A non-empty array must have at least three entries, or reading these indices
                    // throws.
                    BoxCollider.center = ClassSerializer.JsonTo<Point3>(options[(int)Option.ColliderCenter]).ToVector3();
                    BoxCollider.size = ClassSerializer.JsonTo<Point3>(options[(int)Option.ColliderSize]).ToVector3();
                    Options = ClassSerializer.JsonTo<TriggerZoneOption>(options[(int)Option.Options]);
                }
                for (int i = (int)Option.Events; i < options.Length; i++)
                {
                    TriggerEventData triggerEventData = ClassSerializer.JsonTo<TriggerEventData>(options[i]);
                    // Create runs before the Invalid check and returns null for types it has no
                    // case for. When a type repeats, only its first entry is kept and later ones
                    // are dropped.
                    ITriggerEvent triggerEventClass = Create(triggerEventData.EventType, triggerEventData.Data);
                    if(triggerEventData.EventType != TriggerEvent.Invalid)
                    {
                        if (Events.ContainsKey(triggerEventData.EventType) == false)
                        {
                            Events.Add(triggerEventData.EventType, triggerEventClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 특정 이벤트 처리.
        /// </summary>
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "GameStart":
                    {
                        BoxCollider.enabled = true;
                        break;

                    }
                case "OnArrive":
                    {
                        // Arrival messages count only in IsOnArrive mode; otherwise OnTriggerEnter
                        // handles entry.
                        if (Options.IsOnArrive == false)
                        {
                            return;
                        }
                        Trigger(obj);
                        break;
                    }
            }
        }

        /// <summary>
        /// Main Scene에서의 Triggeer 발동
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (Options.IsOnArrive)
            {
                return;
            }
            // A collider without a RabbitObject gives null here, which Trigger rejects.
            var rabbitObj = other.gameObject.GetComponent<RabbitObject>();
            Trigger(rabbitObj);
        }

        /// <summary>
        /// 트리거 이벤트 발동.
        /// </summary>
        private void Trigger(RabbitObject obj)
        {
            if (obj == null)
            {
                return;
            }

            // Filters run in this order: dead objects, a one-shot zone that already fired, a type
            // mismatch unless TargetObjectType is None, then the player-only and others-only
            // flags. With both flags set, no object passes.
            if (obj.HasFlag(StateFlag.Dead))
            {
                return;
            }

            if (Options.IsOnce && IsTriggered)
            {
                return;
            }

            if (Options.TargetObjectType != RabbitObjectType.None)
            {
                if (Options.TargetObjectType != obj.GetObjectType())
                {
                    return;
                }
            }

            if (Options.IsOnlyPlayer)
            {
                if (!obj.HasFlag(StateFlag.Player))
                {
                    return;
                }
            }

            if (Options.IsOnlyOthers)
            {
                if (obj.HasFlag(StateFlag.Player))
                {
                    return;
                }
            }

            // A one-shot zone marks itself triggered and turns its collider off before running the
            // events, then is put to sleep after they finish.
            if (Options.IsOnce)
            {
                IsTriggered = true;
                BoxCollider.enabled = false;
            }

            // Events run in the dictionary's enumeration order, and each is given the entering
            // object.
            foreach (var item in Events)
            {
                item.Value.Process(obj);
            }

            if (Options.IsOnce)
            {
                ReserveSleep();
            }
        }

        public override void ManagedUpdate()
        {
            if(0<Events.Count)
            {
                foreach(var item in Events)
                {
                    item.Value.ManagedUpdate();
                }
            }
        }

        private ITriggerEvent Create(TriggerEvent type, string data = null)
        {
            // Maps each event type to its concrete class, which builds itself from the saved JSON.
            // Types without a case, including Invalid, give null.
            switch (type)
            {
                case TriggerEvent.MoveState:
                    {
                        return (TriggerEvent<TriggerEventMoveState>.JsonTo(data));
                    }
                case TriggerEvent.Talk:
                    {
                        return (TriggerEvent<TriggerEventTalk>.JsonTo(data));
                    }
                case TriggerEvent.Emotion:
                    {
                        return (TriggerEvent<TriggerEventEmotion>.JsonTo(data));
                    }
                case TriggerEvent.Disappear:
                    {
                        return (TriggerEvent<TriggerEventDisappear>.JsonTo(data));
                    }
                case TriggerEvent.Rotate:
                    {
                        return (TriggerEvent<TriggerEventRotate>.JsonTo(data));
                    }
                case TriggerEvent.Effect:
                    {
                        return (TriggerEvent<TriggerEventEffect>.JsonTo(data));
                    }
                case TriggerEvent.ChangeSkin:
                    {
                        return (TriggerEvent<TriggerEventChangeSkin>.JsonTo(data));
                    }
                case TriggerEvent.RandomSpawn:
                    {
                        return (TriggerEvent<TriggerEventRandomSpawn>.JsonTo(data));
                    }
                case TriggerEvent.ShowName:
                    {
                        return (TriggerEvent<TriggerEventShowName>.JsonTo(data));
                    }
                default: return null;
            }
        }

        /// <summary>
        /// 옵션 배열의 인덱스.
        /// </summary>
        public enum Option
        {
            /// <summary>
            /// Index positions in the options array. Events marks the first event entry, and any
            /// number of events may follow it.
            /// </summary>
            ColliderCenter = 0,
            ColliderSize,
            Options,
            Events,
        }
    }
}
