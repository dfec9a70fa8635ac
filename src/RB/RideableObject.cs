using UnityEngine;

namespace RB
{
    /// <summary>
    /// 올라탈수 있는 오브젝트.
    /// </summary>
    public class RideableObject : StaticObject
    {
        // 무빙 타일.
        public InvisibleTile InvisibleTile;

        /// <summary>
        /// 초기화가 끝났을 때 호출.
        /// </summary>
        public override void OnInitFinished()
        {
            // CanRide must be set before InitTile, because SetRideIndex returns -1 without it and
            // the tile would not be placed.
            AddFlag(StateFlag.CanRide);
            InitTile();
        }

        /// <summary>
        /// 특정 이벤트 처리.
        /// </summary>
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        // Forwards OnStop to the riding tile so objects standing on it receive it
                        // too.
                        if (InvisibleTile)
                        {
                            InvisibleTile.DispatchMessage(message, obj);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 인덱스 설정.
        /// </summary>
        public override void SetIndex(int index)
        {
            // Keeps the tile one step above the owner whenever the owner's index changes.
            base.SetIndex(index);
            SetRideIndex(index);
        }

        /// <summary>
        /// 도착할 타일 설정.
        /// </summary>
        public override void SetTargetTile(Tile tile)
        {
            // The riding tile follows the owner's move target so riders travel with it.
            base.SetTargetTile(tile);

            if (InvisibleTile)
            {
                InvisibleTile.SetTargetTile(tile);
            }
        }

        /// <summary>
        /// 마지막으로 도착한 타일을 설정.
        /// </summary>
        public override void SetLastTargetTile(Tile tile)
        {
            base.SetLastTargetTile(tile);
            
            if (InvisibleTile)
            {
                InvisibleTile.SetLastTargetTile(tile);
            }
        }

        /// <summary>
        /// 강제 이동 가능 여부 반환.
        /// </summary>
        public override bool CanForceMove(DirectionType toDir)
        {
            // Forced moves use only the index check; pushers are not considered here.
            var toIndex = CalcIndexToMove(toDir);
            return CanMoveToIndex(toIndex);
        }

        /// <summary>
        /// 해당 객체는 밀 수 있는 객체인지 반환.
        /// </summary>
        public override bool CanPushBy(RabbitObject obj)
        {
            if (base.CanPushBy(obj))
            {
                if (InvisibleTile)
                {
                    // An object that has something on its tile, or heading to its tile, cannot be
                    // pushed.
                    if (InvisibleTile.Listeners != null && 0 < InvisibleTile.Listeners.Count)
                    {
                        return false;
                    }

                    if (InvisibleTile.Reservers != null && 0 < InvisibleTile.Reservers.Count)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 이전 타일과 현재 타일 사이가 막혀 있는지 테스트.
        /// 막혀 있으면 true.
        /// </summary>
        public override bool IsClosed(int fromIndex, int toIndex, DirectionType toDir)
        {
            // The height argument passed here is 1.
            return TileMgr.IsClosed(fromIndex, toIndex, toDir, 1);
        }


        /// <summary>
        /// 다른 사람이 밟았을 경우.
        /// </summary>
        protected override void DieSub()
        {
            // The riding tile dies together with its owner, so nothing is left standing on an
            // empty space.
            base.DieSub();

            // 다른 사람이 주인을 밟았을 때 위에 타일을 제거.
            if (InvisibleTile)
            {
                InvisibleTile.Die();
            }
        }

        /// <summary>
        /// 터짐.
        /// </summary>
        public override void ExplodeSub(Vector3 pos)
        {
            // Only the riding tile explodes here; InvisibleTile.ExplodeSub calls back into
            // Owner.Explode.
            if (InvisibleTile)
            {
                InvisibleTile.Explode(pos);
            }
        }

        #region Private

        /// <summary>
        /// Tile 초기화.
        /// </summary>
        protected void InitTile()
        {
            // The tile is a child of the owner's transform, so it moves with the owner.
            var tileObject = new GameObject("InvisibleTile");
            tileObject.transform.SetParent(Transform);

            InvisibleTile = tileObject.AddComponent<InvisibleTile>();
            InvisibleTile.SubType = "Invisible";

            InvisibleTile.SetOwner(this);
            // Lets subclasses such as Tree decide who may stand on top.
            InvisibleTile.OnCanPlaceTo = CanPlaceTo;

            // Starts with no index; SetRideIndex then moves it to the cell above the owner.
            InvisibleTile.SetIndex(-1);

            var upIndex = SetRideIndex(MapObjectData.Index);
            // If there is no cell above, the tile keeps its default position and index -1.
            if (upIndex != -1)
            {
                InvisibleTile.SetPosition(TileMgr.GetTilePositionByIndex(upIndex, false));
            }
        }

        /// <summary>
        /// 올라탈수 있는 index의 상태를 재설정.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>올라탈수 있는 index를 반환. 불가능하면 -1</returns>
        private int SetRideIndex(int index)
        {
            // Returns -1 before InitTile has run, or if riding is not enabled.
            if (HasFlag(StateFlag.CanRide) == false || !InvisibleTile)
            {
                return -1;
            }

            var upIndex = RabbitObjectMgr.MapProperty.GetUp(index);
            if (upIndex != -1)
            {
                InvisibleTile.MoveToIndex(upIndex);
                return upIndex;
            }

            return -1;
        }

        /// <summary>
        /// void 오브젝트에서 객체 탑승 가능 여부 체크.
        /// </summary>
        public virtual bool CanPlaceTo(RabbitObject obj)
        {
            // By default anything may ride. Override this to restrict riders.
            return true;
        }

        #endregion
    }
}
