using UnityEngine;
using Common;

namespace RB
{
	//==============================================================================
	// 충돌체 AStar 알고리즘에 필요한 정보
	//==============================================================================
	[System.Serializable]
	public struct AStarNode
	{
		//==============================================================================
		//							Resource Data
		//==============================================================================
		public int	Index;				// 현재 인덱스
		public int	ParentIndex;		// 부모 인덱스
		public int	MoveFromStart;		// start로부터 이동거리
        public int  HeuristicToEnd;		// end까지의 휴리스틱 추정 예상거리

		//==============================================================================
		// AStar algorithm
		//==============================================================================
		public int Efficiency
		{
			get
			{
				// F = G + H. For example, G = 3 and H = 8 gives 11.
				return MoveFromStart + HeuristicToEnd;
            }
		}
	}
}
