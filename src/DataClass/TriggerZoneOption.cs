using UnityEngine;
using Common;
using System;

namespace DataClass
{
    [Serializable]
    [ClassSerialize]
    public struct TriggerZoneOption
    {
        // 조건: 입장했을때 True, 퇴장했을때 False.
        public bool IsOnArrive;
        // 조건: 한 번만 실행될 것인지.
        public bool IsOnce;
        // 조건: 플레이어만 발동 가능.
        public bool IsOnlyPlayer;
        // 조건: 플레이어를 제외한 어느 오브젝트든 발동 가능. 
        public bool IsOnlyOthers;
        // 조건: 이벤트 좌측 카테고리의 RabbitObject Subcategory들.
        public RabbitObjectType TargetObjectType;

        /// <summary>
        /// The property wrappers read and write the same fields.
        /// </summary>
        public bool IsOnArriveProp { get => IsOnArrive; set => IsOnArrive = value; }
        public bool IsOnceProp { get => IsOnce; set => IsOnce = value; }
        public bool IsOnlyPlayerProp { get => IsOnlyPlayer; set => IsOnlyPlayer = value; }
        public bool IsOnlyOthersProp { get => IsOnlyOthers; set => IsOnlyOthers = value; }
        public RabbitObjectType TargetObjectTypeProp { get => TargetObjectType; set => TargetObjectType = value; }
    }
}
