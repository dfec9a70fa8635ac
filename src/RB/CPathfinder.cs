/*
 * Runs an A* search over map indices spread across frames. A Pathfinding call seeds the start
 * node; then each ManagedUpdate expands the current node's neighbours into the open list, moves
 * the open node with the lowest Efficiency into the closed set, and ends on reaching EndIndex or
 * running out of candidates. Nodes come from a MemoryPool and are keyed in NodesDic by map index
 * so parent links can be followed back, and ClearNodes hands them all back before the next search.
 * StartIndex and EndIndex are read as already set when a search begins, and the outcome is
 * reported by queuing "OnSearchFinish" on the owner.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace RB
{
    //==============================================================================
    // A* 알고리즘
    //==============================================================================
    public class CPathfinder : RabbitComponent
    {
        //==============================================================================
        //								Public Field
        //==============================================================================
        [Header("Property")]
        public AStarState           PathfindingState;           // AStar 상태값
        /// <summary>
        /// Normal expands four directions per step and builds BestWay on success; Direction expands
        /// only ToDirection and leaves BestWay empty.
        /// </summary>
        public SearchType           AStarSearchType;            // AStar 탐색방법
        public int                  StartIndex;                 // 출발 인덱스
        /// <summary>
        /// AddOpenNode can move this during a search to a cell whose GetDown is the goal, so it may
        /// differ from the value set before the search.
        /// </summary>
        public int                  EndIndex;                   // 목표 인덱스
        /// <summary>
        /// Node being expanded; during a search it is always already in CloseNodes.
        /// </summary>
        public PoolNode<AStarNode>  CurrentNode;                // 현재 노드
        /// <summary>
        /// Read only when AStarSearchType is Direction.
        /// </summary>
        public DirectionType        ToDirection;                // 방위

        [Header("Nodes")]
        public Stack<int>                   BestWay;            // 최선의 길
        /// <summary>
        /// Kept unsorted until AddCloseNode sorts it; AddNode finds entries by linear scan.
        /// </summary>
        public List<PoolNode<AStarNode>>    OpenNodes;          // 검색할 후보 노드
        /// <summary>
        /// Keyed by map index; once an index is here AddNode ignores it, so each tile is expanded
        /// at most once per search.
        /// </summary>
        public Dictionary<int, PoolNode<AStarNode>> CloseNodes; // 지나온 노드
        /// <summary>
        /// Holds every node taken from the pool in the current search, start node included;
        /// ClearNodes returns them from here and MakeBestWay looks parents up here.
        /// </summary>
        public Dictionary<int, PoolNode<AStarNode>> NodesDic;   // 노드 저장
        /// <summary>
        /// Receives the nodes created by AddNode but not the start node.
        /// </summary>
        public List<PoolNode<AStarNode>>            NodesList;  // 노드 사용량을 체크하기 위한 리스트
        public MemoryPool<AStarNode>                NodePool;   // 길찾기 풀

        //==============================================================================
        // 생성된 컴포넌트가 초기화될 때 호출되는 함수.
        //==============================================================================
        public CPathfinder() : base()
        {

        }

        
        //==============================================================================
        // 초기화 함수.
        //==============================================================================
        protected override void InitInternal()
        {
            // Failed doubles as the idle state, so the Finding guard lets the first search
            // through.
            PathfindingState = AStarState.Failed;
            StartIndex       = -1;
            EndIndex         = -1;

            // 풀 준비
            NodePool = new MemoryPool<AStarNode>();
            // One reserved node per map cell covers a search that visits every tile; WillGrow lets
            // the pool hand out more if needed.
            NodePool.ReservedAmount = RabbitObjectMgr.MapProperty.AreaSize();
            NodePool.WillGrow = true;
            NodePool.Init();

            // 컨테이너 준비
            BestWay    = new Stack<int>(NodePool.ReservedAmount);
            // Containers are sized from the pool's reserve, so the pool must be set up first.
            OpenNodes  = new List<PoolNode<AStarNode>>(NodePool.ReservedAmount);
            CloseNodes = new Dictionary<int, PoolNode<AStarNode>>(NodePool.ReservedAmount);
            NodesDic   = new Dictionary<int, PoolNode<AStarNode>>(NodePool.ReservedAmount);
            NodesList  = new List<PoolNode<AStarNode>>(NodePool.ReservedAmount);

            Start();
        }


        //==============================================================================
        // 노드 정리
        //==============================================================================
        void ClearNodes()
        {
            if (BestWay != null)
            {
                BestWay.Clear();
            }

            if (OpenNodes != null)
            {
                OpenNodes.Clear();
            }

            if (CloseNodes != null)
            {
                CloseNodes.Clear();
            }

            if (NodesDic != null)
            {
                // The enumerator only reads the dictionary, which is cleared after the loop;
                // removing entries while enumerating would throw.
                Dictionary<int, PoolNode<AStarNode>>.Enumerator it = NodesDic.GetEnumerator();
                while (it.MoveNext())
                {
                    var data = it.Current.Value;

                    // 풀 반환
                    data.Data.Index             = -1;
                    // Blanking the data before return means a node taken from the pool again
                    // carries no stale parent link or costs.
                    data.Data.ParentIndex       = -1;
                    data.Data.MoveFromStart     =  0;
                    data.Data.HeuristicToEnd    =  0;

                    NodePool.Return(data);
                }

                NodesDic.Clear();
            }

            if (NodesList != null)
            {
                NodesList.Clear();
            }
        }


        //==============================================================================
        // 재사용될 때 호출되는 함수.
        //==============================================================================
        public override void Reset()
        {
            // Returning the nodes and setting Failed leaves the component ready for the next
            // Pathfinding call.
            ClearNodes();
            PathfindingState = AStarState.Failed;
        }


        //==============================================================================
        // 상태 반환
        //==============================================================================
        public AStarState GetState()
        {
            return PathfindingState;
        }


        //==============================================================================
        // 경로를 순서대로 반환
        //==============================================================================
        public int PopNextWay()
        {
            // 노드는 Owner - 목적지순으로 쌓임. 반환값을 하나씩 꺼냄.
            if (BestWay.Count == 0)
            {
                // -1 means the route is used up or was never built; callers must check it before
                // using it as an index.
                return -1;
            }

            return BestWay.Pop();
        }


        //==============================================================================
        // 경로값을 순서대로 확인(Pop이 아님)
        //==============================================================================
        public int PeekNextWay()
        {
            if (BestWay.Count == 0)
            {
                return -1;
            }

            return BestWay.Peek();
        }


        //==============================================================================
        // 길찾기 초기화
        //==============================================================================
        public void Pathfinding()
        {
            this.AStarSearchType = SearchType.Normal;
            PathfindingInternal();
        }


        //==============================================================================
        // 길찾기 초기화
        //==============================================================================
        public void Pathfinding(DirectionType toDir)
        {
            this.AStarSearchType = SearchType.Direction;
            this.ToDirection = toDir;
            PathfindingInternal();
        }


        /// <summary>
        /// Shared by both Pathfinding overloads, which set AStarSearchType and ToDirection before
        /// calling it.
        /// </summary>
        public void PathfindingInternal()
        {
            // A request made while a search runs is dropped without any message.
            if (PathfindingState == AStarState.Finding)
            {
                return;
            }

            // 출발지와 목적지가 같을 경우
            if (StartIndex == EndIndex)
            {
                // When start equals end, the search succeeds at once with an empty BestWay.
                ClearNodes();
                FinishPathfinding(AStarState.Success);
                return;
            }

            // Old nodes go back to the pool first so the NodesDic.Add below cannot meet a
            // duplicate key.
            ClearNodes();

            PathfindingState = AStarState.Finding;

            // The start node has no parent (-1) and zero costs and goes straight into the closed
            // set; the next ManagedUpdate expands it.
            CurrentNode = NodePool.GetPooledObject();
            CurrentNode.Data.Index              = StartIndex;
            CurrentNode.Data.ParentIndex        = -1;
            CurrentNode.Data.MoveFromStart      = 0;
            CurrentNode.Data.HeuristicToEnd     = 0;

            NodesDic.Add(CurrentNode.Data.Index, CurrentNode);
            CloseNodes.Add(CurrentNode.Data.Index, CurrentNode);
        }


        //==============================================================================
        // 길찾기 종료
        //==============================================================================
        void FinishPathfinding(AStarState state)
        {
            PathfindingState = state;
            // Each way a search in this class ends passes through here, so the owner gets one
            // "OnSearchFinish" per finished search, including the instant success when start
            // equals end.
            Owner.EnqueueMessage("OnSearchFinish", null);
        }


        //==============================================================================
        // 업데이트 함수.
        //==============================================================================
        public override void ManagedUpdate()
        {
            // One expansion per update, so a path that needs many expansions takes that many
            // frames.
            UpdatePathfinding();
        }


        //==============================================================================
        // close에 추가 : 밖에서 open에 추가하고 들어오지 않아도 된다.
        //==============================================================================
        protected void AddCloseNode()
        {
            // Open 목록에 없을 경우 종료
            if (OpenNodes.Count == 0)
            {
                // An empty open list means every reachable tile has been expanded without reaching
                // the goal.
                FinishPathfinding(AStarState.Failed);
                return;
            }

            // 예약된 노드보다 CloseNode가 많아지는 경우 : 몇번 이동했는지
            if (NodePool.ReservedAmount < CloseNodes.Count)
            {
                // The closed set passing one entry per map cell caps the search length, even
                // though the pool itself may grow.
                FinishPathfinding(AStarState.Failed);
                return;
            }

            // efficiency 정렬
            this.OpenNodes.Sort(EfficiencyComparer);

            // After the ascending sort, index 0 has the lowest Efficiency; open nodes with move 2
            // and heuristic 9 (11) and with move 5 and heuristic 4 (9) give the second. Ties come
            // out in no set order, since List.Sort is not stable.
            this.CurrentNode = OpenNodes[0];
            this.OpenNodes.Remove(this.CurrentNode);

            // Add cannot hit a duplicate here because AddNode never opens an index that is already
            // closed or open.
            this.CloseNodes.Add(this.CurrentNode.Data.Index, this.CurrentNode);
        }


        //==============================================================================
        // Close Node 및 부모 관계 설정
        //==============================================================================
        protected bool AddNode(PoolNode<AStarNode> node, int index)
        {
            // 지나온 곳인지 판단
            if (CloseNodes.ContainsKey(index))
            {
                // Expanded tiles are skipped but reported as true so the caller does not fail the
                // search.
                return true;
            }

            // 이동 노드 판단
            PoolNode<AStarNode> openNode = null;
            for (int i = 0; i < OpenNodes.Count; i++)
            {
                if (OpenNodes[i].Data.Index == index)
                {
                    openNode = this.OpenNodes[i];
                    break;
                }
            }

            if (openNode != null)
            {
                // 현재 인덱스와 부모 인덱스 값을 보고 이동거리 측정
                if (openNode.Data.MoveFromStart < node.Data.MoveFromStart)
                {
                    // For an index that is already open, only node's own ParentIndex changes, and
                    // only when the open node is nearer the start; the open node's costs and
                    // parent stay as they were.
                    node.Data.ParentIndex = openNode.Data.Index;
                }
            }
            else
            {
                // 시작 인덱스로부터의 거리 : 이동거리 = 모든 타일 이동거리 1
                int moveFromStart       = RabbitObjectMgr.MapProperty.Distance(StartIndex, index);
                // MoveFromStart above is the map distance from StartIndex, not a sum along the
                // parent chain, so a node's cost does not depend on which neighbour reached it
                // first.
                int heuristicToEnd      = CalcHeuristic(index);

                PoolNode<AStarNode> newNode = NodePool.GetPooledObject();
                newNode.Data.Index          = index;
                // The parent is the node being expanded; MakeBestWay follows these links back to
                // the start.
                newNode.Data.ParentIndex    = node.Data.Index;
                newNode.Data.MoveFromStart  = moveFromStart;
                newNode.Data.HeuristicToEnd = heuristicToEnd;

                // An index reaching this branch is neither open nor closed, and every NodesDic
                // entry is one or the other, so the Add cannot repeat a key.
                NodesDic.Add(newNode.Data.Index, newNode);
                NodesList.Add(newNode);
                OpenNodes.Add(newNode);
            }

            return true;
        }


        //==============================================================================
        // 목적지로부터 출발지까지 나온 경로를 리턴
        //==============================================================================
        protected void MakeBestWay(PoolNode<AStarNode> node)
        {
            // The goal is pushed first, ending at the bottom of the stack so it is popped last.
            BestWay.Push(node.Data.Index);
            // The start node's parent -1 is never a key in NodesDic, which ends the walk; leaving
            // Finding also ends it.
            while (NodesDic.ContainsKey(node.Data.ParentIndex) && PathfindingState == AStarState.Finding)
            {
                node = NodesDic[node.Data.ParentIndex];
                // Only the start node has parent -1, so it is left out and BestWay holds the steps
                // after the start through the goal. Example: start 10, then 11, goal 12 pushes 12
                // then 11, and pops give 11 then 12.
                if (node.Data.ParentIndex != -1)
                {
                    BestWay.Push(node.Data.Index);
                }

                // Pushing more entries than there are nodes can only come from parent links that
                // loop, so the walk stops there.
                if (NodesDic.Count < BestWay.Count)
                {
                    break;
                }
            }
        }


        //==============================================================================
        // Heuristic 값을 도출
        //==============================================================================
        protected int CalcHeuristic(int index)
        {
            Vector3 mine   = TileMgr.GetTilePositionByIndex(index, false);
            Vector3 target = TileMgr.GetTilePositionByIndex(EndIndex, false);

            // Squared distance between the tile positions, truncated to int: 3 apart on x and 4 on
            // z gives 25, not 5.
            float diff = (target - mine).sqrMagnitude;

            return (int)diff;
        }


        //==============================================================================
        // 길 찾기
        //==============================================================================
        protected virtual void UpdatePathfinding()
        {
            if (PathfindingState == AStarState.Finding)
            {
                switch(AStarSearchType)
                {
                    case SearchType.Normal:
                        int fail = 0;
                        // AddOpenNode returns false only through AddNode, which always returns true,
                        // so fail stays 0.
                        fail += AddOpenNode(CurrentNode, DirectionType.Forward) ? (0) : (1);
                        fail += AddOpenNode(CurrentNode, DirectionType.Back) ? (0) : (1);
                        fail += AddOpenNode(CurrentNode, DirectionType.Left) ? (0) : (1);
                        fail += AddOpenNode(CurrentNode, DirectionType.Right) ? (0) : (1);

                        // 네방향 추가 중 하나라도 실패할 경우
                        if (fail != 0)
                        {
                            FinishPathfinding(AStarState.Failed);
                            return;
                        }

                        break;

                    case SearchType.Direction:
                        // Direction mode adds only the neighbour in ToDirection, so the search
                        // follows one line and ends as Failed once that line yields no new open
                        // node.
                        if (!AddOpenNode(CurrentNode, this.ToDirection))
                        {
                            FinishPathfinding(AStarState.Failed);
                            return;
                        }

                        break;
                }

                // Takes the best open node as the next CurrentNode; with an empty open list it
                // finishes as Failed and CurrentNode stays as it was.
                AddCloseNode();
                // Compared against EndIndex after AddOpenNode may have moved it this step.
                if (CurrentNode.Data.Index == EndIndex)
                {
                    if (AStarSearchType == SearchType.Normal)
                    {
                        MakeBestWay(CurrentNode);
                    }

                    FinishPathfinding(AStarState.Success);
                }
            }
        }


        //==============================================================================
        // 인덱스 검증 후 오픈 노드 추가
        //==============================================================================
        protected virtual bool AddOpenNode(PoolNode<AStarNode> node, DirectionType toDir)
        {
            // Index -1 is the blanked-node marker from ClearNodes; such a node has no neighbours
            // to add.
            if (node.Data.Index == -1)
            {
                return true;
            }

            // 목적지 인덱스 도출
            int index = RabbitObjectMgr.MapProperty.GetDirectedIndex(toDir, node.Data.Index);
            // -1 from GetDirectedIndex means no cell in that direction.
            if (index == -1)
            {
                return true;
            }

            // 타일
            if (MoveTester.PathfinderTestMoveTo(Owner, node.Data.Index, index, toDir))
            {
                // When GetDown of the reachable cell is the goal, that cell becomes the goal: with
                // EndIndex 40 and GetDown(52) equal to 40, EndIndex becomes 52 and reaching 52
                // ends the search.
                if (RabbitObjectMgr.MapProperty.GetDown(index) == EndIndex)
                {
                    EndIndex = index;
                }

                return AddNode(node, index);
            }

            // 점프로 도달 가능한지 체크
            index = MoveTester.SeekTile(Owner, node.Data.Index, index, toDir, Owner.GetJumpHeight(), true);
            // If a plain step fails, SeekTile looks in toDir within the owner's jump height for a
            // landing cell; -1 means none was found.
            if (index != -1)
            {
                if (RabbitObjectMgr.MapProperty.GetDown(index) == EndIndex)
                {
                    EndIndex = index;
                }

                return AddNode(node, index);
            }

            // An unreachable neighbour is just not added; the method still returns true.
            return true;
        }

        
        //effeciency 값 비교
        public static readonly System.Comparison<PoolNode<AStarNode>> EfficiencyComparer = 
            (PoolNode<AStarNode> lhs, PoolNode<AStarNode> rhs) =>
            {
                // Ascending order puts the lowest Efficiency, cost so far plus heuristic, first.
                return lhs.Data.Efficiency.CompareTo(rhs.Data.Efficiency);
            };


        //heuristicToEnd 값 비교
        public static readonly System.Comparison<PoolNode<AStarNode>> HeuristicToEndComparer =
            (PoolNode<AStarNode> lhs, PoolNode<AStarNode> rhs) =>
            {
                // Orders by the heuristic alone, ignoring the distance already travelled.
                return lhs.Data.HeuristicToEnd.CompareTo(rhs.Data.HeuristicToEnd);
            };


        //==============================================================================
        //								Enum Type
        //==============================================================================
        public enum AStarState
        {
            Finding = 0,			// 해 찾는중
            Failed  = 1,			// 찾기 실패
            Success = 2,            // 찾기 성공
        }


        public enum SearchType
        {
            Normal		= 0,		// 일반 서치
            Direction	= 1,        // 방향성이 필요할 경우
        }
    }
}
