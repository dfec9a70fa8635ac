using UnityEngine;

namespace RB
{
    /// <summary>
    /// 이동 테스트를 위한 도구.
    /// </summary>
    public static class MoveTester
    {
        /// <summary>
        /// 특정 index로 이동 가능한지 체크 한다.
        /// </summary>
        /// <param name="toIndex">테스트 할 타일 인덱스</param>
        public static bool TestMoveTo(RabbitObject obj, int fromIndex, int toIndex, DirectionType toDir)
        {
            // 타일이 없음.
            if (TileMgr.IsValidTile(toIndex) == -1)
            {
                return false;
            }

            // The collision test looks at the cell above the target, where the object would stand.
            var up = RabbitObjectMgr.MapProperty.GetUp(toIndex);
            var collision = TileMgr.IsValidDirection(obj, up, toDir);

            // Case: Wall.
            if (collision != -1)
            {
                return false;
            }

            // Case: Wall.
            else if (obj.IsClosed(fromIndex, toIndex, toDir))
            {
                return false;
            }

            return TileMgr.GetTile(toIndex).CanPlaceTo(obj, toDir);
        }

        /// <summary>
        /// 패스 파인더용 이동 가능한지 테스트 한다.
        /// </summary>
        /// <param name="toIndex">테스트 할 타일 인덱스</param>
        public static bool PathfinderTestMoveTo(RabbitObject obj, int fromIndex, int toIndex, DirectionType toDir)
        {
            // 유효하지 않았을 경우
            if (IsObjectCanMoveTo(toIndex) == false)
            {
                return false;
            }

            var up = RabbitObjectMgr.MapProperty.GetUp(toIndex);
            var collision = TileMgr.IsValidDirection(obj, up, toDir);

            // Case: Wall.
            if (collision != -1)
            {
                return false;
            }

            // Case: Wall.
            else if (obj.IsClosed(fromIndex, toIndex, toDir))
            {
                return false;
            }

            if(TileMgr.IsValidRoute(toIndex))
            {
                return true;
            }

            return TileMgr.GetTile(toIndex).CanPlaceTo(obj, toDir);
        }

        /// <summary>
        /// 기본 타일 이동에 대한 테스트.
        /// 출발 타일에서 도착 타일로 이동 가능한지 확인.
        /// </summary>
        /// <param name="fromIndex">출발 타일 인덱스</param>
        /// <param name="toIndex">도착 타일 인덱스</param>
        public static bool TestMoveTo(int fromIndex, int toIndex)
        {
            #region 맵에 존재하지 않음
            if (toIndex == -1)
            {
                return false;
            }
            else if (RabbitObjectMgr.MapProperty.IsValidIndex(toIndex) == false)
            {
                return false;
            }
            #endregion

            #region 타일이 존재
            if (TileMgr.IsValidTile(toIndex) != -1)
            {
                #region 불안정한 타일
                // A riding tile above the mover is allowed when the cell above that tile is free.
                // This check repeats for each stacked tile.
                if (TileMgr.GetTile(toIndex).GetSubType() == "Invisible")
                {
                    var direction = RabbitObjectMgr.MapProperty.CalcUpDownDirection(fromIndex, toIndex);
                    if (direction == DirectionType.Up)
                    {
                        return TestMoveTo(toIndex, RabbitObjectMgr.MapProperty.GetUp(toIndex));
                    }
                }
                #endregion

                // Any other occupied target blocks the move.
                return false;
            }
            #endregion

            #region 타일이 없으면 아래층이 있는지 여부
            var downIndex = RabbitObjectMgr.MapProperty.GetDown(toIndex);
            // Moving straight up from the tile directly below is always allowed.
            if (downIndex == fromIndex)
            {
                return true;
            }
            else if (TileMgr.IsValidTile(downIndex) != -1)
            {
                var downTile = TileMgr.GetTile(downIndex);
                // A tile with something standing on it cannot be moved under.
                if (downTile.IsPlaced)
                {// 올라간 사람 때문에 이동할 수 없는 경우.
                    return false;
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 오브젝트가 이동할 수 있는지 체크.
        /// </summary>
        public static bool IsObjectCanMoveTo(int index)
        {
            // 타일이 존재.
            if (TileMgr.IsValidTile(index) != -1)
            {
                return true;
            }
            // Route 타일.
            else if (TileMgr.IsValidRoute(index))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 이동할 수 있는 타일을 찾는다.
        /// </summary>
        /// <param name="fromIndex">출발 지점의 인덱스</param>
        /// <param name="toIndex">타겟 지점의 인덱스</param>
        /// <param name="jumpHeight">위 아래로 뛸 수 있는 높이</param>
        public static int SeekTile(RabbitObject obj, int fromIndex, int toIndex, DirectionType toDir, int jumpHeight, bool checkHeight = true)
        {
            // Upward moves are tried before downward ones.
            var nextIndex = SeekUpTile(obj, fromIndex, toIndex, toDir, jumpHeight);
            if (nextIndex == -1)
            {
                nextIndex = (checkHeight) ? SeekDownTile(obj, fromIndex, toIndex, toDir, jumpHeight) : SeekDownTile(obj, fromIndex, toIndex, toDir);
            }

            return nextIndex;
        }

        /// <summary>
        /// 이동할 수 있는 위의 타일을 찾는다.
        /// </summary>
        /// <param name="fromIndex">출발 지점의 인덱스</param>
        /// <param name="toIndex">타겟 지점의 인덱스</param>
        /// <param name="jumpHeight">위 아래로 뛸 수 있는 높이</param>
        private static int SeekUpTile(RabbitObject obj, int fromIndex, int toIndex, DirectionType toDir, int jumpHeight)
        {
            var nextIndex = RabbitObjectMgr.MapProperty.GetUp(toIndex);
            if (nextIndex == -1)
            {
                return -1;
            }

            var obtainIndex = -1;
            // Keeps the last index that passes, so it returns the highest reachable cell. With
            // jumpHeight 2 it checks the cells one and two up and prefers two.
            for (; 0 < jumpHeight; jumpHeight--)
            {
                if (TestMoveTo(obj, fromIndex, nextIndex, toDir))
                {
                    obtainIndex = nextIndex;
                }

                nextIndex = RabbitObjectMgr.MapProperty.GetUp(nextIndex);
                if (nextIndex == -1)
                {
                    break;
                }
            }

            return obtainIndex;
        }

        /// <summary>
        /// 이동할 수 있는 아래 타일을 찾는다.
        /// </summary>
        /// <param name="fromIndex">출발 지점의 인덱스</param>
        /// <param name="toIndex">타겟 지점의 인덱스</param>
        /// <param name="jumpHeight">위 아래로 뛸 수 있는 높이</param>
        private static int SeekDownTile(RabbitObject obj, int fromIndex, int toIndex, DirectionType toDir, int jumpHeight)
        {
            var nextIndex = RabbitObjectMgr.MapProperty.GetDown(toIndex);
            if (nextIndex == -1)
            {
                return -1;
            }

            var obtainIndex = -1;
            // Stops at the first cell that passes, so it returns the nearest landing below within
            // jumpHeight.
            for (; 0 < jumpHeight; jumpHeight--)
            {
                if (TestMoveTo(obj, fromIndex, nextIndex, toDir))
                {
                    obtainIndex = nextIndex;
                    break;
                }

                nextIndex = RabbitObjectMgr.MapProperty.GetDown(nextIndex);
                if (nextIndex == -1)
                {
                    break;
                }
            }

            return obtainIndex;
        }
        /// <summary>
        /// 이동할 수 있는 아래 타일을 찾는다.
        /// </summary>
        /// <param name="fromIndex">출발 지점의 인덱스</param>
        /// <param name="toIndex">타겟 지점의 인덱스</param>
        private static int SeekDownTile(RabbitObject obj, int fromIndex, int toIndex, DirectionType toDir)
        {
            var nextIndex = RabbitObjectMgr.MapProperty.GetDown(toIndex);

            if (nextIndex == -1)
            {
                return -1;
            }

            var obtainIndex = -1;

            // No height limit: it goes down until a cell passes or the map ends.
            while (nextIndex != -1)
            {
                if (TestMoveTo(obj, fromIndex, nextIndex, toDir))
                {
                    obtainIndex = nextIndex;
                    break;
                }

                nextIndex = RabbitObjectMgr.MapProperty.GetDown(nextIndex);
            }

            return obtainIndex;
        }
    }
}
