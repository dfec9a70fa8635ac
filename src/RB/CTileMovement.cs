/*
 * Moves tile objects with the same timing as CMovement but with no hop and no tile arrival
 * messages. Moving slides flat and on arrival rounds x and z to whole numbers, so the object rests
 * on the grid; Stopping then waits out the pause and sends "IndexChanged" and "OnStop". It also
 * registers a CTilePathfinder in place of the base pathfinder.
 */
using UnityEngine;

namespace RB
{
	//==============================================================================
	// RabbitObject의 움직임을 처리하는 TileObject 컴포넌트.
	//==============================================================================
	public class CTileMovement : CMovement
	{
		//==============================================================================
		//							Public Method
		//==============================================================================
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CTileMovement() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void InitInternal()
		{
			// Registered under the same "Pathfinder" key the base class uses, so lookups by that
			// key find this one.
			Pathfinder = new CTilePathfinder();
			Pathfinder.SetKey("Pathfinder");
			Owner.AddComponent(Pathfinder);

			Start();
		}


		//==============================================================================
		// 움직이는 상태
		//==============================================================================
		protected override void Moving()
		{
			// 출발지와 목적지 좌표 계산
			Vector3 targetPosition = Owner.GetTargetPosition();

			// 좌표 계산
			Vector3 coordinate = MoveCoordinate(targetPosition);

			// 좌표 적용
			Owner.SetPosition(coordinate);
			// 이동을 마치는 조건
			if (targetPosition == Owner.Transform.position)
			{
				// 현재 위치 교체
				Owner.SetPosition(new Vector3((int)Mathf.Round(targetPosition.x), targetPosition.y, (int)Mathf.Round(targetPosition.z)));
				// Zeroing MoveTimer hands a fresh clock to Stopping.
				Owner.SetMoveState(MoveState.Stopping);
				MoveTimer = 0.0f;
			}
		}


		//==============================================================================
		// 멈추는 상태
		//==============================================================================
		protected override void Stopping()
		{
			// As in the base class, the pause counts raw frame time unaffected by speed.
			MoveTimer += TimeMgr.GetTimeDelta();

			// 멈출 조건 : 팔짝
			if (Owner.GetStopTimeRatio() < MoveTimer)
			{
				Owner.SetMoveState(MoveState.Idle);
				MoveTimer = 0.0f;

				// Unlike the base class, no "OnLeaveFinish" or "OnArrive" goes to tiles, so
				// tile-triggered components such as COnWater do not react to tile objects.
				Owner.RemoveFlag(StateFlag.ForceMoving);
				
				// 도착
				Owner.DispatchMessage("IndexChanged", Owner);
				Owner.EnqueueMessage("OnStop", null);
			}
		}
	}
}
