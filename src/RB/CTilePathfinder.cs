/*
 * Searches six directions, Up and Down included, and uses MoveTester.TestMoveTo without any jump
 * search. The goal index is always accepted as a neighbour, and EndIndex is never moved. Failure
 * only sets PathfindingState to Failed without queuing "OnSearchFinish", so callers must poll
 * GetState; success sets the state and queues the message here, since the base FinishPathfinding
 * is private.
 */
using UnityEngine;
using Common;

namespace RB
{
	//==============================================================================
	// RabbitObject의 길찾기를 처리하는 컴포넌트.
	//==============================================================================
	public class CTilePathfinder : CPathfinder
	{
		//==============================================================================
		//							Public Method
		//==============================================================================
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CTilePathfinder() : base()
		{
		}

		//==============================================================================
		// 길 찾기
		//==============================================================================
		protected override void UpdatePathfinding()
		{
			if (PathfindingState == AStarState.Finding)
			{
				switch (AStarSearchType)
				{
					case SearchType.Normal:
						int fail = 0;
						fail += AddOpenNode(CurrentNode, DirectionType.Forward) ? (0) : (1);
						fail += AddOpenNode(CurrentNode, DirectionType.Back)    ? (0) : (1);
						fail += AddOpenNode(CurrentNode, DirectionType.Left)    ? (0) : (1);
						fail += AddOpenNode(CurrentNode, DirectionType.Right)   ? (0) : (1);
						fail += AddOpenNode(CurrentNode, DirectionType.Up)		? (0) : (1);
						fail += AddOpenNode(CurrentNode, DirectionType.Down)	? (0) : (1);

						// 여섯 방향 추가 중 하나라도 실패할 경우
						if (fail != 0)
						{
							// No "OnSearchFinish" is queued on this path.
							PathfindingState = AStarState.Failed;
							return;
						}

						break;

					case SearchType.Direction:
						if (!AddOpenNode(CurrentNode, ToDirection))
						{
							PathfindingState = AStarState.Failed;
							return;
						}

						break;
				}

				// The base AddCloseNode still calls FinishPathfinding when the open list empties
				// or the closed set passes the reserve, so those failures do queue
				// "OnSearchFinish".
				AddCloseNode();
				if (CurrentNode.Data.Index == EndIndex)
				{
					// BestWay is built in Direction mode as well, unlike the base class.
					MakeBestWay(CurrentNode);
					PathfindingState = AStarState.Success;
					Owner.EnqueueMessage("OnSearchFinish", null);
				}
			}
		}


		//==============================================================================
		// 인덱스 검증 후 오픈 노드 추가
		//==============================================================================
		protected override bool AddOpenNode(PoolNode<AStarNode> node, DirectionType toDir)
		{
			if (node.Data.Index == -1)
			{
				return true;
			}

			// 목적지 인덱스 도출
			int index = RabbitObjectMgr.MapProperty.GetDirectedIndex(toDir, node.Data.Index);

			// 오버시
			if (index == -1)
			{
				return true;
			}

			// 목적지일경우 검색 허용
			if (index == EndIndex)
			{
				// The goal is admitted even when TestMoveTo would refuse it, so a search can end
				// on an occupied or blocked target.
				return AddNode(node, index);
			}

			// 타일
			if (MoveTester.TestMoveTo(node.Data.Index, index))
			{
				return AddNode(node, index);
			}

			// A blocked neighbour is skipped; the method still returns true, so the failure
			// branches in UpdatePathfinding are not reached through here.
			return true;
		}
	}
}
