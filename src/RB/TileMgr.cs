/*
 * Keeps a static registry of map tiles keyed by linear cell index, plus a per-floor grouping by
 * CurrentHeight and a table from waypoint index to the objects whose roam roads pass through it.
 * It converts between positions and indices using the RabbitObjectMgr.MapProperty dimensions, and
 * it answers neighbour and blocking queries (IsSolidTile, IsValidDirection, IsClosed) for
 * movement. BlindTest makes tiles transparent when they stand between an object and the main
 * camera. The same tiles get vertex-colour ambient occlusion: AddAOTargetTile queues tiles, and
 * ApplyAO darkens vertices beside solid neighbours, rewrites quad triangles and then empties the
 * queue. ApplyTilesAO must run before UnflipQuad, because UnflipQuad restores the triangle arrays
 * that ApplyTilesAO records.
 */
using DataClass;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace RB
{
    public static class TileMgr
    {
        /// <summary>
        /// These members follow the order in which GetNearbyTilesIndex fills its list, so casting a
        /// member to int indexes that list; reordering either one breaks the AO and flip lookups.
        /// </summary>
        public enum NearTilePosition
        {             // 타일 주변 인덱스 순서
            Up,                   // 0
            Down,                 // 1
            Left,                 // 2
            Right,                // 3
            Forward,              // 4
            Back,                 // 5
            LeftForward,          // 6
            LeftBack,             // 7
            RightForward,         // 8
            RightBack,            // 9
            UpLeft,               // 10
            UpRight,              // 11
            UpForward,            // 12
            UpBack,               // 13
            UpLeftForward,        // 14
            UpLeftBack,           // 15
            UpRightForward,       // 16
            UpRightBack,          // 17
            DownLeft,             // 18
            DownRight,            // 19
            DownForward,          // 20
            DownBack,             // 21
            DownLeftForward,      // 22
            DownLeftBack,         // 23
            DownRightForward,     // 24
            DownRightBack,        // 25
        }

        /// <summary>
        /// Holds every registered tile keyed by its linear index; validity and solidity checks read
        /// only this table.
        /// </summary>
        private static Dictionary<int, Tile> _mapTiles = new Dictionary<int, Tile>();
        /// <summary>
        /// Maps a waypoint index to the objects whose roam roads use it; AddRoamingRoute keeps each
        /// object at most once per index.
        /// </summary>
        private static Dictionary<int, LinkedList<RabbitObject>> _roamingRoute = new Dictionary<int, LinkedList<RabbitObject>>();
        /// <summary>
        /// Shared buffer that GetNearbyTilesIndex returns; each call clears and refills it, so a
        /// caller must finish with one result before asking for another.
        /// </summary>
        private static List<int> _nearTilesIndexs = new List<int>();

        /// <summary>
        /// Groups the tiles of _mapTiles by the CurrentHeight read when AddTile ran;
        /// SetFloorTransparent and SetFloorTransparentCull walk these buckets.
        /// </summary>
        private static Dictionary<int, Dictionary<int, Tile>> _tilesByFloor = new Dictionary<int, Dictionary<int, Tile>>();
        /// <summary>
        /// Collects the tiles that SetFloorTransparentCull queued for AO since the last
        /// ResetTransparent; IsTransAOTile searches this list.
        /// </summary>
        private static List<Tile> _transAOedTiles = new List<Tile>();

        /// <summary>
        /// Empties the tile, floor, route, AO-queue and recorded-triangle tables and resets the
        /// floor-transparency state; TransparentObjects and _transAOedTiles are left for
        /// ResetTransparent.
        /// </summary>
        public static void Clear()
        {
            foreach (var floorTiles in _tilesByFloor)
            {
                floorTiles.Value.Clear();
            }
            _tilesByFloor.Clear();
            _mapTiles.Clear();
            _roamingRoute.Clear();
            _nearTilesIndexs.Clear();

            _defaultTriangle.Clear();
            _aoTargetTiles.Clear();

            _prevTransparentHeight = 0;
            _isTransparented = false;
        }

        public static void InitArrive()
        {
            foreach (var kvp in _mapTiles)
            {
                kvp.Value.InitArrive();
            }
        }

        /// <summary>
        /// Max on an empty key set throws InvalidOperationException, so call this only after at
        /// least one tile has been added.
        /// </summary>
        public static int GetMaxKey()
        {
            return _mapTiles.Keys.Max();
        }

        /// <summary>
        /// Returns a new list of the pairs, so GetRandomTileIndex can remove entries from it
        /// without touching _mapTiles.
        /// </summary>
        public static List<KeyValuePair<int, Tile>> GetTileList()
        {
            return _mapTiles.ToList();
        }

        /// <summary>
        /// Returns the live dictionary; adding or removing through it skips the _tilesByFloor
        /// bookkeeping that AddTile and RemoveTile do.
        /// </summary>
        public static Dictionary<int, Tile> GetTiles()
        {
            return _mapTiles;
        }

        public static Dictionary<int, LinkedList<RabbitObject>> GetRoamingRoutes()
        {
            return _roamingRoute;
        }

        /// <summary>
        /// Returns null for an index with no registered tile.
        /// </summary>
        public static Tile GetTile(int index)
        {
            if (_mapTiles.ContainsKey(index))
                return _mapTiles[index];
            return null;
        }

        /// <summary>
        /// A duplicate index returns false and changes nothing; otherwise the tile goes into
        /// _mapTiles and into the bucket for its CurrentHeight, which is created on first use.
        /// </summary>
        public static bool AddTile(int index, Tile tile)
        {
            if (_mapTiles.ContainsKey(index))
                return false;

            _mapTiles.Add(index, tile);
            if (!_tilesByFloor.ContainsKey(tile.CurrentHeight))
                _tilesByFloor.Add(tile.CurrentHeight, new Dictionary<int, Tile>());
            _tilesByFloor[tile.CurrentHeight].Add(index, tile);

            return true;
        }

        /// <summary>
        /// Finds the floor bucket from the tile's present CurrentHeight, removes the entry there
        /// and then from _mapTiles; an unknown index returns false.
        /// </summary>
        public static bool RemoveTile(int index)
        {
            if (_mapTiles.ContainsKey(index))
            {
                var tile = _mapTiles[index];
                if (_tilesByFloor.ContainsKey(tile.CurrentHeight))
                    _tilesByFloor[tile.CurrentHeight].Remove(index);
                _mapTiles.Remove(index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unregisters the tile, removes it from every route list keyed by one of its roam-road
        /// waypoints, deletes any route entry that this leaves empty, and then hands the tile to
        /// RabbitObjectMgr.AddDeadObject.
        /// </summary>
        public static void DeadTile(Tile tile)
        {
            RemoveTile(tile.GetIndex());

            var mapObjectData = tile.MapObjectData;

            if (mapObjectData.HasRoamRoads())
            {
                for (int i = 0; i < mapObjectData.RoamRoads.Length; i++)
                {
                    for (int j = 0; j < mapObjectData.RoamRoads[i].WayPoints.Length; j++)
                    {
                        var index = mapObjectData.RoamRoads[i].WayPoints[j].Index;
                        if (_roamingRoute.ContainsKey(index))
                        {
                            var route = _roamingRoute[index];
                            if (route.Contains(tile))
                            {
                                route.Remove(tile);
                            }
                            if (route.Count == 0)
                                _roamingRoute.Remove(index);
                        }
                    }
                }
            }

            RabbitObjectMgr.AddDeadObject(tile);
        }

        /// <summary>
        /// Appends obj to the list for this index and creates the list on first use; an object
        /// already in the list is ignored.
        /// </summary>
        public static void AddRoamingRoute(int index, RabbitObject obj)
        {
            if (_roamingRoute.ContainsKey(index))
            {
                var route = _roamingRoute[index];
                if (route.Contains(obj))
                    return;

                route.AddLast(obj);
            }
            else
            {
                var nodeList = new LinkedList<RabbitObject>();
                nodeList.AddLast(obj);
                _roamingRoute.Add(index, nodeList);
            }
        }

        /// <summary>
        /// Returns the index itself when a tile is registered there, otherwise -1; callers compare
        /// the result against -1 instead of using a bool.
        /// </summary>
        public static int IsValidTile(int index)
        {
            if (index != -1 && _mapTiles.ContainsKey(index))
                return index;
            return -1;
        }

        // 들어가 있는게 타일들 중에서 벽처럼 솔리드한 타일들
        public static int IsSolidTile(int index)
        {
            // A solid tile is a registered tile whose sub type is neither "Invisible" nor "Test";
            // the method returns the index or -1, like IsValidTile.
            if (IsValidTile(index) != -1)
            {
                if (_mapTiles[index].GetSubType() != "Invisible"
                    && _mapTiles[index].GetSubType() != "Test")
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// True only when some registered roam road uses this waypoint index.
        /// </summary>
        public static bool IsValidRoute(int index)
        {
            if (index != -1 && _roamingRoute.ContainsKey(index))
                return true;
            return false;
        }

        /// <summary>
        /// Returns -1 when no tile exists at index or when the tile's CanIgnore(obj, toDir) is
        /// true; otherwise returns the index.
        /// </summary>
        public static int IsValidDirection(RabbitObject obj, int index, DirectionType toDir)
        {
            if (_mapTiles.ContainsKey(index))
            {
                var tile = _mapTiles[index];

                if (tile.CanIgnore(obj, toDir) == true)
                    return -1;

                return index;
            }
            else
                return -1;
        }

        /// <summary>
        /// Fills the shared buffer with 26 indices in NearTilePosition order: up and down, the
        /// eight same-floor neighbours, the eight around up, then the eight around down. The
        /// entries are whatever MapProperty returns and are not checked for registered tiles.
        /// </summary>
        public static List<int> GetNearbyTilesIndex(Tile tile)
        {
            var centerIndex = tile.GetIndex();

            _nearTilesIndexs.Clear();

            var up = RabbitObjectMgr.MapProperty.GetUp(centerIndex);
            var down = RabbitObjectMgr.MapProperty.GetDown(centerIndex);

            _nearTilesIndexs.Add(up);
            _nearTilesIndexs.Add(down);
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeft(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRight(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetForward(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetBack(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeftForward(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeftBack(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRightForward(centerIndex));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRightBack(centerIndex));


            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeft(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRight(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetForward(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetBack(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeftForward(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeftBack(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRightForward(up));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRightBack(up));

            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeft(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRight(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetForward(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetBack(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeftForward(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetLeftBack(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRightForward(down));
            _nearTilesIndexs.Add(RabbitObjectMgr.MapProperty.GetRightBack(down));


            return _nearTilesIndexs;
        }

        /// <summary>
        /// Sets each tile that IsStackedTile reports to transparent; no tile is ever turned back to
        /// opaque here.
        /// </summary>
        public static void NearTest()  // 타일 기준 위/아래 스택 카운트나 윗층 타일 수가 설정값을 넘으면 투명하게.
        {
            foreach (var kvp in _mapTiles)
            {
                if (IsStackedTile(kvp.Key))
                {
                    kvp.Value.SetTransparent(true);
                }
            }
        }

        /// <summary>
        /// Runs two tests. The first counts the unbroken runs of registered tiles directly above
        /// and below this index. The second finds a surface tile lower in the column and counts
        /// every tile above it, even across gaps.
        /// </summary>
        public static bool IsStackedTile(int index)
        {
            var count = 0;

            var up = RabbitObjectMgr.MapProperty.GetUp(index);
            while (IsValidTile(up) != -1)
            {
                count++;
                up = RabbitObjectMgr.MapProperty.GetUp(up);
            }
            var down = RabbitObjectMgr.MapProperty.GetDown(index);
            while (IsValidTile(down) != -1)
            {
                count++;
                down = RabbitObjectMgr.MapProperty.GetDown(down);
            }

            // The first test passes once the run count exceeds TileStackOptions[0]. For example,
            // with tiles on floors 0 to 3 and the index on floor 1, two tiles lie above and one
            // below, and 3 > 2 returns true when the option is 2.
            if (GameMgr.ClientConfigData.TileStackOptions[0] < count)
                return true;

            // The second test starts here; topIndex stays the starting index if no tile on the way
            // down has an empty cell above it.
            count = 0;

            var topIndex = index;
            var bottomIndex = index;

            // Walks down to the bottom of the map; the last assignment wins, so topIndex becomes
            // the lowest registered tile with an empty cell above it. For a column with floors 0,
            // 1, 3 and 4 filled, starting on floor 4, topIndex ends on floor 1.
            while (bottomIndex != -1)
            {
                if (IsValidTile(bottomIndex) != -1)
                {
                    var bottomUp = RabbitObjectMgr.MapProperty.GetUp(bottomIndex);
                    if (IsValidTile(bottomUp) == -1)
                    {
                        topIndex = bottomIndex;
                    }
                }

                bottomIndex = RabbitObjectMgr.MapProperty.GetDown(bottomIndex);
            }

            // Counts the registered tiles above topIndex up to the top of the map; in the floor 0,
            // 1, 3, 4 column that count is 2, so TileStackOptions[1] = 1 returns true.
            while (topIndex != -1)
            {
                topIndex = RabbitObjectMgr.MapProperty.GetUp(topIndex);
                if (IsValidTile(topIndex) != -1)
                    count++;

                if (GameMgr.ClientConfigData.TileStackOptions[1] < count)
                    return true;
            }

            return false;
        }

        // 위에서 directon으로 닫혀서 들어옴을 가리키니까 fromIndex가 방문하는 방향의 타일, toIndex가 떨어지는 대상 타일
        public static bool IsClosed(int fromIndex, int toIndex, DirectionType toDir, int objHeight = 0)
        {
            // IsHigher(toIndex, fromIndex) picks the case, and equal heights never block. True
            // means the move is closed, and in both checking cases any lookup that returns -1 (off
            // the map) also counts as closed.
            var heightOrder = RabbitObjectMgr.MapProperty.IsHigher(toIndex, fromIndex);

            switch (heightOrder)
            {
                case IntCompare.High:  //  2 -> 1 : 내려가는 기준
                    {
                        // 이동하는 곳 위의 타일을 기준으로 체크.
                        var up = RabbitObjectMgr.MapProperty.GetUp(toIndex);
                        // With no cell above the target, the move counts as closed.
                        if (up == -1)
                            return true;

                        // 1. 입장하는 곳 옆에 타일이 있으면 입장할 수 없다.
                        var toReverseDir = GetReverseDirection(toDir);
                        // Looks one step opposite toDir from the cell above the target; a tile
                        // there blocks the move.
                        var check = RabbitObjectMgr.MapProperty.GetDirectedIndex(toReverseDir, up);
                        if (check == -1)
                            return true;
                        if (IsValidTile(check) != -1)
                            return true;

                        // 2. 퇴장한 곳 근처(퇴장하는 층까지) 타일이 있으면 입장할 수 없다.
                        var checkEnd = fromIndex;
                        // checkEnd is the cell objHeight cells above fromIndex, and fromIndex
                        // itself when objHeight is 0.
                        for (int i = 0; i < objHeight; ++i)
                        {
                            // Running off the top of the map while lifting checkEnd counts as
                            // closed.
                            checkEnd = RabbitObjectMgr.MapProperty.GetUp(checkEnd);
                            if (checkEnd == -1)
                                return true;
                        }
                        // Scans straight down from the side cell, and tiles strictly between it
                        // and checkEnd block the move. Reaching checkEnd ends the scan as open,
                        // but falling off the map first closes the move, so checkEnd must lie in
                        // that same column below. For example, with objHeight 1 the scan stops at
                        // the cell directly above fromIndex.
                        while (true)
                        {
                            check = RabbitObjectMgr.MapProperty.GetDown(check);
                            if (check == -1)
                                return true;
                            if (check == checkEnd)
                                break;
                            if (IsValidTile(check) != -1)
                                return true;
                        }
                    }
                    break;

                case IntCompare.Low:   //  1 -> 2 : 올라가는 기준
                    {   // 이동 할 방향의 직전의 한 칸 위에 타일이 없으면 통과 될 수 없다.
                        // Mirrors the descending case from the source side: from the cell above
                        // fromIndex it looks one step along toDir, and a tile there closes the
                        // move.
                        var up = RabbitObjectMgr.MapProperty.GetUp(fromIndex);
                        if (up == -1)
                            return true;

                        // 1. 탈출하려는 곳 근처에 타일이 있으면 이동하지 못한다.
                        var check = RabbitObjectMgr.MapProperty.GetDirectedIndex(toDir, up);
                        if (check == -1)
                            return true;
                        if (IsValidTile(check) != -1)
                            return true;

                        // 2. 입장하려는 곳 근처(입장하려는 층까지) 타일이 있으면 이동하지 못한다.
                        while (true)
                        {
                            // Tiles strictly between the side cell and toIndex block the move;
                            // reaching toIndex ends the scan as open.
                            check = RabbitObjectMgr.MapProperty.GetDown(check);
                            if (check == -1)
                                return true;
                            if (check == toIndex)
                                break;
                            if (IsValidTile(check) != -1)
                                return true;
                        }
                    }
                    break;

                // A move between equal heights, or any other comparison result, is never closed
                // here.
                case IntCompare.Same:  //  1 -> 1
                default:
                    break;
            }

            return false;
        }

        // 인덱스 기준으로 월드 range 체크
        public static Vector3 PositionValidate(Vector3 pos)
        {
            // The Vector3 indexer checks x, y and z in turn; any negative component, x ≥ Width, z
            // ≥ Height or y ≥ MaxFloor returns InvalidPosition; otherwise pos comes back
            // unchanged.
            for (int i = 0; i < 3; ++i)
            {
                if (pos[i] < 0f)
                    return MapProperty.InvalidPosition;
            }

            if (RabbitObjectMgr.MapProperty.Width <= pos.x ||
                RabbitObjectMgr.MapProperty.Height <= pos.z ||
                RabbitObjectMgr.MapProperty.MaxFloor <= pos.y)
            {
                return MapProperty.InvalidPosition;
            }

            return pos;
        }

        // 월드 포지션으로 인덱스 구하기 (Floor 위치좌표가 마우스가 클릭한 지점인 다음 단 바닥 코너 좌표이므로)
        public static int GetIndexByPosition(Vector3 pos)
        {
            // Sums the floats before truncating, and uses y - 1 because the position is the corner
            // of the floor on top of the tile. With Width 10 and AreaSize 100, (3, 2, 4) gives 3 +
            // 40 + 100 = 143.
            var dest = PositionValidate(pos);
            var index = (int)(dest.x + dest.z * RabbitObjectMgr.MapProperty.Width + (dest.y - 1) * RabbitObjectMgr.MapProperty.AreaSize());
            return index <= RabbitObjectMgr.MapProperty.MaxIndex() ? index : -1;
        }
        // 월드 타일포지션으로 인덱스 구하기
        public static int GetIndexByTilePosition(Vector3 pos)
        {
            // Uses the same layout, but each component is truncated before multiplying and y is
            // not offset. With Width 10 and AreaSize 100, (3.7, 2.2, 4.9) gives 3 + 40 + 200 =
            // 243.
            var dest = PositionValidate(pos);
            var index = (int)dest.x + (int)dest.z * RabbitObjectMgr.MapProperty.Width + (int)dest.y * RabbitObjectMgr.MapProperty.AreaSize();
            return index <= RabbitObjectMgr.MapProperty.MaxIndex() ? index : -1;
        }

        public static Vector3 GetTilePositionByIndex(int index, bool validOnly = false)
        {
            // With validOnly set and a registered tile, this returns the tile's real transform
            // position; otherwise the index is decoded arithmetically.
            if (validOnly && IsValidTile(index) != -1)
                return _mapTiles[index].Transform.position;

            // Reverses the tile-position layout with integer division: with Width 10 and AreaSize
            // 100, index 243 gives y = 2, x = 43 % 10 = 3 and z = 43 / 10 = 4.
            var y = index / RabbitObjectMgr.MapProperty.AreaSize();
            var x = (index % RabbitObjectMgr.MapProperty.AreaSize()) % RabbitObjectMgr.MapProperty.Width;
            var z = (index % RabbitObjectMgr.MapProperty.AreaSize()) / RabbitObjectMgr.MapProperty.Width;

            return new Vector3(x, y, z);
        }

        public static Vector3 GetPositionByIndex(int index, bool validOnly = false)
        {
            // Adding one gives the standing point on top of the tile, which is the offset
            // GetIndexByPosition takes back out.
            var pos = GetTilePositionByIndex(index, validOnly);
            pos.y += 1;
            return pos;
        }

        public static int GetUpIndex(int index)
        {
            // Returns the cell above only when no tile is registered there; an occupied cell gives
            // -1, and a -1 from GetUp passes through unchanged.
            var up = RabbitObjectMgr.MapProperty.GetUp(index);
            if (IsValidTile(up) != -1)
                return -1;
            return up;
        }

        public static int GetRandomTileIndex(ref List<KeyValuePair<int, Tile>> tiles)
        {
            // Draws random entries until one has an empty cell above, is not "Invisible" and has
            // no listeners or reservers. Each rejected entry is removed from the caller's list, so
            // the method returns -1 once the list runs out. The list must be non-empty on entry.
            while (true)
            {
                var kvp = tiles[UnityEngine.Random.Range(0, tiles.Count)];
                var index = kvp.Value.GetIndex();

                if (GetUpIndex(index) != -1
                    && _mapTiles[index].GetSubType() != "Invisible"
                    && (kvp.Value.Listeners == null || kvp.Value.Listeners.Count == 0)
                    && (kvp.Value.Reservers == null || kvp.Value.Reservers.Count == 0))
                {
                    return index;
                }

                tiles.Remove(kvp);
                if (tiles.Count == 0)
                    break;
            }
            return -1;
        }

        public static DirectionType GetReverseDirection(DirectionType type)
        {
            // Only the four horizontal directions map to their opposites; any other value gives
            // DirectionType.None.
            switch (type)
            {
                case DirectionType.Forward: return DirectionType.Back;
                case DirectionType.Back: return DirectionType.Forward;
                case DirectionType.Left: return DirectionType.Right;
                case DirectionType.Right: return DirectionType.Left;
            }
            return DirectionType.None;
        }

        /// <summary>
        /// Holds the objects made transparent since the last ResetTransparent, so that each one can
        /// be turned back; 100 is only the starting capacity.
        /// </summary>
        public static List<RabbitObject> TransparentObjects = new List<RabbitObject>(100);

        public static int MaxTransparentRange = 4;

        public static bool BlindTest(RabbitObject obj)
        {
            // Restores every object that is currently transparent first, so each call builds the
            // transparent set again from nothing.
            ResetTransparent();

            var index = obj.GetIndex();
            var position = GetPositionByIndex(index);

            // Asks MapProperty.BlockedPosition for a point between the object's standing position
            // and the main camera, then converts that point with the tile-position layout.
            var capturePos = Mediator.RabbitScene.MainCamera.transform.position;
            var blockedPosition = RabbitObjectMgr.MapProperty.BlockedPosition(position, capturePos, true);
            var blockedIndex = GetIndexByTilePosition(blockedPosition);   // 카메라 높이가 높아질수록 좀 더 가깝게 타일이 투명해짐

            // When a registered tile is found there, the AO of the floor below that tile's floor
            // is refreshed, and every tile on its floor and the floors above turns transparent;
            // the result tells whether any tile did.
            if (MapProperty.InvalidPosition != blockedPosition && IsValidTile(blockedIndex) != -1)
            {
                var nextHeight = _mapTiles[blockedIndex].CurrentHeight;

                // 캐릭터가 걸어갈 때 특정높이(floor)의 타일이 AOed되고 그 타일이 투명해지는 로직

                if (!_isTransparented)
                {
                    // On the first blocked frame, the method remembers the floor and refreshes the
                    // AO below it.
                    _prevTransparentHeight = nextHeight;
                    _isTransparented = !_isTransparented;
                    SetFloorTransparentCull(nextHeight);
                }
                else if (_isTransparented && nextHeight != _prevTransparentHeight)
                {
                    // When the blocking floor changes, the old floor is refreshed before the new
                    // one.
                    SetFloorTransparentCull(_prevTransparentHeight);

                    _prevTransparentHeight = nextHeight;

                    SetFloorTransparentCull(nextHeight);
                }
                return SetFloorTransparent(blockedIndex);
            }

            // When nothing blocks, a floor that was marked gets one last refresh and the flag is
            // cleared.
            if (_isTransparented)
            {
                _isTransparented = !_isTransparented;
                SetFloorTransparentCull(_prevTransparentHeight);
            }
            return false;
        }

        public static bool IsTransAOTile(Tile tile)
        {
            return _transAOedTiles.Contains(tile);
        }

        public static void SetFloorTransparentCull(int height)
        {
            // Queues every tile of floor height - 1 for AO, records it in _transAOedTiles and
            // applies AO right away. For example, height 3 refreshes the tiles whose CurrentHeight
            // is 2. That bucket must exist, or the dictionary lookup throws KeyNotFoundException.
            foreach (var kvp in _tilesByFloor[height - 1])
            {
                AddAOTargetTile(kvp.Value);
                _transAOedTiles.Add(kvp.Value);
            }

            ApplyAO();
        }

        public static bool SetFloorTransparent(int index)
        {
            bool anyTransparent = false;

            var targetTile = _mapTiles[index];

            // Skips every bucket below the target tile's CurrentHeight and makes each tile at or
            // above it transparent.
            foreach (var floorTiles in _tilesByFloor)
            {
                var floor = floorTiles.Key;
                if (floor < targetTile.CurrentHeight)
                    continue;

                foreach (var kvp in _tilesByFloor[floor])
                {
                    if (SetTransparent(kvp.Value.CurrentIndex))
                        anyTransparent = true;
                }
            }

            return anyTransparent;
        }

        private static void AddTransparentObject(RabbitObject obj)
        {
            obj.SetTransparent(true);

            TransparentObjects.Add(obj);
        }

        public static void ResetTransparent()
        {
            // Turns every tracked object opaque again and empties both tracking lists; AO that is
            // already baked into meshes stays.
            for (var i = 0; i < TransparentObjects.Count; ++i)
            {
                TransparentObjects[i].SetTransparent(false);
            }

            TransparentObjects.Clear();
            _transAOedTiles.Clear();
        }

        private static bool SetTransparent(int index)
        {
            // Only registered indices are touched, and each one is tracked in TransparentObjects;
            // the return value tells whether the index was registered.
            if (index != -1 && IsValidTile(index) != -1)
            {
                AddTransparentObject(_mapTiles[index]);
                return true;
            }
            return false;
        }

        // Tiles AO Start
        private readonly static Color32 DefaultColor = new Color32(255, 255, 255, 255);

        /// <summary>
        /// Points to the mesh being edited; it is replaced for each tile.
        /// </summary>
        private static Mesh _mesh = new Mesh();
        /// <summary>
        /// Holds one colour per vertex; ApplyAO resets all of them to white for each tile before
        /// darkening.
        /// </summary>
        private static Color32[] _newVertexColor = new Color32[VertexCount];

        /// <summary>
        /// A quad of four vertices needs six triangle indices, so 24 vertices need 36 slots, and a
        /// quad starting at vertex v owns slots v*3/2 to v*3/2+5. ApplyAO replaces this array with
        /// the triangles read from each mesh.
        /// </summary>
        private static int[] _newTriangles = new int[VertexCount + VertexCount / 2];

        /// <summary>
        /// The number of vertices in each tile mesh, which the code handles as quads of four
        /// consecutive vertices (0-3, 12-15 and 20-23 are touched).
        /// </summary>
        private const int VertexCount = 24;
        /// <summary>
        /// The amount taken from the red value for each solid neighbour; vertices 12-15 use
        /// VertexReducerForTop instead.
        /// </summary>
        private const byte VertexReducer = 43;
        private const byte VertexReducerForTop = 43;

        private static byte _colorAdjustor;

        /// <summary>
        /// Keeps each tile's original triangle array, recorded once by ApplyTilesAO and put back by
        /// UnflipQuad.
        /// </summary>
        private static Dictionary<Tile, int[]> _defaultTriangle = new Dictionary<Tile, int[]>();

        /// <summary>
        /// Pending AO work keyed by index, so a tile queued twice is processed once; ApplyAO
        /// empties it.
        /// </summary>
        private static Dictionary<int, Tile> _aoTargetTiles = new Dictionary<int, Tile>();

        /// <summary>
        /// Holds the floor that BlindTest last refreshed and whether a floor is currently marked.
        /// </summary>
        private static int _prevTransparentHeight;
        private static bool _isTransparented;

        public static void AddAOTargetTile(Tile tile)
        {
            // A tile whose index is already queued is ignored.
            var index = tile.GetIndex();
            if (!_aoTargetTiles.ContainsKey(index))
                _aoTargetTiles.Add(index, tile);
        }

        public static Dictionary<int, Tile> GetAOTargetTiles()
        {
            return _aoTargetTiles;
        }

        public static void RotateQuad(int from)
        {
            // Rewrites the quad's two triangles as (v+3, v, v+1) and (v+3, v+1, v+2), which splits
            // it along the v+1 to v+3 diagonal; quad 12, for example, writes slots 18-23.
            var slot = from * 3 / 2;

            _newTriangles[slot + 0] = from + 3;
            _newTriangles[slot + 1] = from + 0;
            _newTriangles[slot + 2] = from + 1;
            _newTriangles[slot + 3] = from + 3;
            _newTriangles[slot + 4] = from + 1;
            _newTriangles[slot + 5] = from + 2;
        }

        /// <summary>
        /// A solid Right, Up or Back neighbour reverses the winding of vertex quads 0, 12 and 20.
        /// </summary>
        public static void FlipQuads(List<int> indexes)
        {
            if (IsSolidTile(indexes[(int)NearTilePosition.Right]) != -1)
                FlipQuad(0);
            if (IsSolidTile(indexes[(int)NearTilePosition.Up]) != -1)
                FlipQuad(12);
            if (IsSolidTile(indexes[(int)NearTilePosition.Back]) != -1)
                FlipQuad(20);
        }

        public static void FlipQuad(int from)
        {
            // Swaps the second and third index of both triangles, which reverses their winding; a
            // second call restores the first order. Quad 20 uses slots 30-35.
            var slot = from * 3 / 2;

            var temp = _newTriangles[slot + 1];
            _newTriangles[slot + 1] = _newTriangles[slot + 2];
            _newTriangles[slot + 2] = temp;

            temp = _newTriangles[slot + 4];
            _newTriangles[slot + 4] = _newTriangles[slot + 5];
            _newTriangles[slot + 5] = temp;
        }

        public static void UnflipQuad(Tile tile)
        {
            // Puts back the triangles recorded by ApplyTilesAO and paints all 24 vertices white,
            // which undoes both the triangle changes and the darkening. "Invisible" tiles are
            // skipped, and any other tile must have been recorded, or the lookup throws.
            if (tile.GetSubType() != "Invisible")
            {
                _mesh = tile.GetComponent<MeshFilter>().mesh;
                _mesh.triangles = _defaultTriangle[tile];

                for (var i = 0; i < VertexCount; ++i)
                {
                    _newVertexColor[i] = DefaultColor;
                }

                _mesh.colors32 = _newVertexColor;
            }
        }

        public static void AdjustVertexColor(int index)
        {
            // Copies the reduced red value into r, g and b and keeps alpha, so a darkened vertex
            // stays grey.
            if (11 < index && index < 16)
                _colorAdjustor = (byte)(_newVertexColor[index].r - VertexReducerForTop);
            else
                _colorAdjustor = (byte)(_newVertexColor[index].r - VertexReducer);

            _newVertexColor[index] = new Color32(_colorAdjustor, _colorAdjustor, _colorAdjustor, _newVertexColor[index].a);
        }

        public static void ApplyAO()
        {
            // For each queued tile that is not "Invisible", the colours reset to white, vertices
            // are darkened for each solid neighbour in the 26-cell ring, quads are adjusted, and
            // the colours and triangles are written back to the mesh.
            foreach (var kvp in _aoTargetTiles)
            {
                if (kvp.Value.GetSubType() != "Invisible")
                {
                    List<int> nearIndexes = GetNearbyTilesIndex(kvp.Value);

                    // MeshFilter.mesh gives this tile its own mesh instance, and triangles returns
                    // a copy, so nothing changes until the two assignments at the end.
                    _mesh = kvp.Value.GetComponent<MeshFilter>().mesh;
                    _newTriangles = _mesh.triangles;

                    for (var i = 0; i < VertexCount; ++i)
                    {
                        _newVertexColor[i] = DefaultColor;
                    }

                    // The darkening is additive: each listed vertex is hit by at most three
                    // checks, so red falls from 255 to 212, 169 and at most 126, and the byte cast
                    // never wraps.
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.DownBack]) != -1)
                    {
                        AdjustVertexColor(21);
                        AdjustVertexColor(22);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.DownRight]) != -1)
                    {
                        AdjustVertexColor(1);
                        AdjustVertexColor(2);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.DownLeftBack]) != -1)
                    {
                        AdjustVertexColor(22);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.DownRightForward]) != -1)
                    {
                        AdjustVertexColor(1);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.DownRightBack]) != -1)
                    {
                        AdjustVertexColor(2);
                        AdjustVertexColor(21);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.LeftBack]) != -1)
                    {
                        AdjustVertexColor(22);
                        AdjustVertexColor(23);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.RightForward]) != -1)
                    {
                        AdjustVertexColor(0);
                        AdjustVertexColor(1);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.RightBack]) != -1)
                    {
                        AdjustVertexColor(2);
                        AdjustVertexColor(3);
                        AdjustVertexColor(20);
                        AdjustVertexColor(21);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpLeft]) != -1)
                    {
                        AdjustVertexColor(12);
                        AdjustVertexColor(15);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpRight]) != -1)
                    {
                        AdjustVertexColor(0);
                        AdjustVertexColor(3);
                        AdjustVertexColor(13);
                        AdjustVertexColor(14);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpForward]) != -1)
                    {
                        AdjustVertexColor(12);
                        AdjustVertexColor(13);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpBack]) != -1)
                    {
                        AdjustVertexColor(14);
                        AdjustVertexColor(15);
                        AdjustVertexColor(20);
                        AdjustVertexColor(23);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpLeftForward]) != -1)
                    {
                        AdjustVertexColor(12);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpRightForward]) != -1)
                    {
                        AdjustVertexColor(0);
                        AdjustVertexColor(13);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpLeftBack]) != -1)
                    {
                        AdjustVertexColor(15);
                        AdjustVertexColor(23);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.UpRightBack]) != -1)
                    {
                        AdjustVertexColor(3);
                        AdjustVertexColor(14);
                        AdjustVertexColor(20);
                    }

                    // A solid Right neighbour covers quad 0, so its darkening is thrown away.
                    // Otherwise the quad is re-split along the 1-3 diagonal when vertices 0 and 2
                    // are darker in sum; for example, with only vertex 0 darkened, 212 + 255 < 255
                    // + 255. Quads 12 and 20 follow the same rule.
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.Right]) != -1)
                    {
                        _newVertexColor[0] = DefaultColor;
                        _newVertexColor[1] = DefaultColor;
                        _newVertexColor[2] = DefaultColor;
                        _newVertexColor[3] = DefaultColor;
                    }
                    else if (_newVertexColor[0].r + _newVertexColor[2].r < _newVertexColor[1].r + _newVertexColor[3].r)
                    {
                        RotateQuad(0);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.Up]) != -1)
                    {
                        _newVertexColor[12] = DefaultColor;
                        _newVertexColor[13] = DefaultColor;
                        _newVertexColor[14] = DefaultColor;
                        _newVertexColor[15] = DefaultColor;
                    }
                    else if (_newVertexColor[14].r + _newVertexColor[12].r < _newVertexColor[13].r + _newVertexColor[15].r)
                    {
                        RotateQuad(12);
                    }
                    if (IsSolidTile(nearIndexes[(int)NearTilePosition.Back]) != -1)
                    {
                        _newVertexColor[20] = DefaultColor;
                        _newVertexColor[21] = DefaultColor;
                        _newVertexColor[22] = DefaultColor;
                        _newVertexColor[23] = DefaultColor;
                    }
                    else if (_newVertexColor[20].r + _newVertexColor[22].r < _newVertexColor[21].r + _newVertexColor[23].r)
                    {
                        RotateQuad(20);
                    }

                    // Covered quads skip the rotation above, so FlipQuads reverses the winding
                    // that the mesh already had for them.
                    FlipQuads(nearIndexes);

                    _mesh.colors32 = _newVertexColor;
                    _mesh.triangles = _newTriangles;
                }
            }
            // The queue is emptied even when some of its tiles were skipped as "Invisible".
            _aoTargetTiles.Clear();
        }

        public static void ApplyTilesAO()
        {
            // Records the original triangles once for each tile that has a MeshFilter, queues
            // every solid tile, and then runs a single ApplyAO pass.
            foreach (var kvp in _mapTiles)
            {
                if (kvp.Value.GetComponent<MeshFilter>())
                {
                    if (!_defaultTriangle.ContainsKey(kvp.Value))
                        _defaultTriangle.Add(kvp.Value, kvp.Value.GetComponent<MeshFilter>().mesh.triangles);
                }
                if (IsSolidTile(kvp.Value.GetIndex()) != -1)
                {
                    AddAOTargetTile(kvp.Value);
                }
            }

            ApplyAO();
        }
        // Tiles AO End
    }
}
