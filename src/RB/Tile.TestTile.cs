using UnityEngine;

namespace RB
{
    /// <summary>
    /// 테스트용 타일.
    /// </summary>
    public sealed class TestTile : Tile
    {
        public Vector3 TargetPosition = Vector3.zero;

        /// <summary>
        /// 초기화가 끝났을 때 호출.
        /// </summary>
        public override void OnInitFinished()
        {
            // The tile uses fixed move and stop ratios of 0.7 and 0.3 rather than an owner's.
            this.SetMoveTimeRatio(0.7f, 0.3f);

            var move = new CTileMovement();
            move.SetKey("Move");
            this.AddComponent(move);

            var action = new CBehaviourController();
            action.SetKey("BehaviourController");
            this.AddComponent(action);

            // Simple = 단순 상하 이동, Roaming = 루트 이동, Lane = 되돌아 오는 루트 이동.
            action.AddComponent("Roaming", new CTileRoaming());
            // Roaming is made the current behaviour only when the map data holds roam roads.
            if (this.MapObjectData.HasRoamRoads())
            {
                action.SetCurrentComponent("Roaming");
            }
        }

        /// <summary>
        /// 도착할 위치를 반환.
        /// </summary>
        public override Vector3 GetTargetPosition()
        {
            return this.TargetPosition;
        }

        /// <summary>
        /// 객체 이동 처리.
        /// </summary>
        /// <param name="index">이동할 타일 인덱스</param>
        public override Vector3 MoveProcess(int index)
        {
            var currPos = TileMgr.GetTilePositionByIndex(this.CurrentIndex, false);
            var nextPos = TileMgr.GetTilePositionByIndex(index, false);
            // Returns the offset between the two tile positions, not an absolute position.
            return nextPos - currPos;
        }

        /// <summary>
        /// 이동할 수 있는지 반환.
        /// </summary>
        /// <param name="index">이동할수 있는지 체크할 타일 Index</param>
        protected override bool CanMoveToIndex(int index)
        {
            if (CanMove() == false)
            {
                return false;
            }

            return MoveTester.TestMoveTo(this.CurrentIndex, index);
        }

        /// <summary>
        /// 이동을 예약한다.
        /// </summary>
        public override bool ReserveNextIndexToMove(int index)
        {
            if (CanMoveToIndex(index) == false)
            {
                return false;
            }

            // The target is worked out before the index changes, because MoveProcess reads
            // CurrentIndex.
            LastPosition = Transform.position;
            TargetPosition = LastPosition + MoveProcess(index);

            SetMoveState(MoveState.Moving);
            MoveToIndex(index);

            return true;
        }
    }
}
