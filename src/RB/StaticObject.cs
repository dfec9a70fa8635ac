using UnityEngine;

namespace RB
{
    /// <summary>
    /// 움직이지 않는 고정형 오브젝트.
    /// </summary>
    public abstract class StaticObject : RabbitObject
    {
        /// <summary>
        /// 콜라이더.
        /// </summary>
        public BoxCollider BoxCollider;

        /// <summary>
        /// Static Object Type.
        /// </summary>
        public enum StaticType
        {
            StartPoint = 0,
            Carrot,
            Nest,
            Decoration,
            TriggerZone
        }

        /// <summary>
        /// 초기화 1.
        /// </summary>
        public override void Init()
        {
            // The cast gives null if the collider is not a BoxCollider.
            BoxCollider = Collider as BoxCollider;

            // All static objects get the same Move component, with height ratios of 0.3 and 0.7.
            var movement = new CMovement { HeightRatio = 0.3f, MaxHeightRatio = 0.7f };
            movement.SetKey("Move");

            AddComponent(movement);
        }

        /// <summary>
        /// 오브젝트 시작 처리 가능 유단.
        /// </summary>
        protected virtual void StartProcess(DynamicObject dynamicObj)
        {

        }

        /// <summary>
        /// 이동 후 도착지점.
        /// </summary>
        public override Vector3 GetTargetPosition()
        {
            var pos = TargetTile.Transform.position;
            // Objects stand one unit above the tile's position.
            pos.y += 1;

            return pos;
        }

        /// <summary>
        /// 타일 찾기
        /// </summary>
        protected override int SeekTile(int fromIndex, int toIndex, DirectionType toDir)
        {
            // Passing false makes the downward search go to any depth, not only within jump
            // height.
            return MoveTester.SeekTile(this, fromIndex, toIndex, toDir, GetJumpHeight(), false);
        }

        /// <summary>
        /// 다른 사람이 밟았을 경우.
        /// </summary>
        protected override void DieSub()
        {
            // Removes the object from the manager, the scene list and the player's listeners. The
            // scene and player checks cover teardown, when they are gone.
            RabbitObjectMgr.DeadObject(this);

            if (Mediator.RabbitScene)
            {
                Mediator.RabbitScene.StaticObjects.Remove(this);
            }

            if (Mediator.Player)
            {
                Mediator.Player.PlayerObject.RemoveListener(this);
            }
        }
    }
}
