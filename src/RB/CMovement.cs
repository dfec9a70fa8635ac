/*
 * Moves the owner between tiles each update through a state machine keyed on the owner's
 * MoveState. Moving interpolates from PrevPosition to the target position with a sine hop,
 * Stopping waits out a short pause and then sends the tile arrival messages, and Trapped pins the
 * owner to its target with a repeating small hop. MoveTimer is the one clock all three share and
 * it is zeroed at each hand-over. InitInternal also creates the path-finding component and
 * registers it on the owner under "Pathfinder".
 */
using UnityEngine;

namespace RB
{
	//==============================================================================
	// RabbitObject의 움직임을 처리하는 컴포넌트.
	//==============================================================================
	public class CMovement : RabbitComponent
	{
		//==============================================================================
		//								Public Field
		//==============================================================================
		public CPathfinder	Pathfinder;					// 길찾기 컴포넌트
		/// <summary>
		/// Shared by Trapped, Moving and Stopping; in Moving it runs from 0 up to the owner's move
		/// time ratio.
		/// </summary>
		public float		MoveTimer;					// 이동사이값 정도를 반환하기 위한 float
		/// <summary>
		/// Hop height multiplier for an ordinary step.
		/// </summary>
		public float		HeightRatio = 1.0f;			// 이동 시 높이 변수
		/// <summary>
		/// Hop height multiplier used instead when the owner's IsFloorChanged is set.
		/// </summary>
		public float		MaxHeightRatio = 1.0f;		// 이동 시 최대 높이 변수

		//==============================================================================
		//								Public Method
		//==============================================================================
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CMovement() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		public override void Reset()
		{
			MoveTimer = 0.0f;
		}


		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void InitInternal()
		{
			// CTileMovement overrides this to register a CTilePathfinder under the same key.
			Pathfinder = new CPathfinder();
			Pathfinder.SetKey("Pathfinder");
			Owner.AddComponent(Pathfinder);

			Start();
		}


		//==============================================================================
		// 업데이트 함수.
		//==============================================================================
		public override void ManagedUpdate()
		{
			BasicMove();
		}


		//==============================================================================
		// 메세지 처리
		//==============================================================================
		public override void OnMessage(string message, RabbitObject obj)
		{
			switch (message)
			{
				case "Trapped":
					Owner.SetMoveState(MoveState.Trapped);
					break;
				case "OnIdle":
					Owner.SetMoveState(MoveState.Idle);
					Owner.ResetPosition();
					break;
			}
		}


		//==============================================================================
		//							기본 이동처리하는 함수들
		//==============================================================================
		//==============================================================================
		// 이동 함수
		//==============================================================================
		public void BasicMove()
		{
			if (!GameMgr.IsPlay())
			{
				return;
			}

			// Trapped is checked before Pressed, so a pressed owner that is trapped still gets
			// pinned to its target, only without the hop.
			if (Owner.IsMoveState(MoveState.Trapped))
			{
				Trapped();
				return;
			}

			if (Owner.HasFlag(StateFlag.Pressed))
			{
				return;
			}

			// 이동
			if (Owner.IsMoveState(MoveState.Moving))
			{
				Moving();
			}
			else
			{
				// 이동을 멈추는 중일 경우
				if (Owner.IsMoveState(MoveState.Stopping))
				{
					Stopping();
				}

				// Outside Moving the logical coordinate follows the transform, so it stays in step
				// after a stop or an external move.
				Owner.Coordinate = Owner.Transform.position;
			}
		}


		//==============================================================================
		// 이동제한 상태
		//==============================================================================
		public void Trapped()
		{
			// The trapped hop runs at twice the move speed and MoveTimer keeps growing without a
			// clamp, so the sine below repeats: with a move time ratio of 1, the owner hops while
			// the timer is between 0 and 1, rests between 1 and 2, and so on.
			MoveTimer += TimeMgr.GetTimeDelta() * Owner.GetCurrentSpeed() * 2.0f;
			float height = 0.0f;
			
			if (!Owner.HasFlag(StateFlag.Pressed))
			{
				// 사인 곡선 형태로 튀어나오도록 계산 (0.0 ~ 1.0)
				height = Mathf.Sin(Mathf.PI * MoveTimer / Owner.GetMoveTimeRatio()) * 0.2f;
				// Negative half-waves are cut to 0, giving a hop then a rest rather than a dip
				// below the tile.
				height = height < 0 ? 0 : height;
			}

			// Position is re-anchored to the target every frame, so nothing else can move a
			// trapped owner.
			Owner.SetPosition(Owner.GetTargetPosition() + Vector3.up * (height));
		}


		//==============================================================================
		// 움직이는 상태
		//==============================================================================
		protected virtual void Moving()
		{
			// 출발지와 목적지 좌표 계산
			Vector3 targetPosition = Owner.GetTargetPosition();

			// 좌표 계산
			Vector3 coordinate = MoveCoordinate(targetPosition);

			// 높이 계산
			Owner.SetPosition(coordinate + MoveHeight(Owner.IsFloorChanged ? MaxHeightRatio : HeightRatio));
			
			// 이동을 마치는 조건
			if (targetPosition == Owner.Transform.position)
			{
				// At the target the hand-over to Stopping zeroes MoveTimer, because Stopping
				// counts its own pause from 0.
				Owner.SetMoveState(MoveState.Stopping);
				MoveTimer = 0.0f;
			}
		}


		//==============================================================================
		// 멈추는 상태
		//==============================================================================
		protected virtual void Stopping()
		{
			// The pause counts raw frame time, unaffected by speed.
			MoveTimer += TimeMgr.GetTimeDelta();

			// 멈출 조건 : 팔짝
			if (Owner.GetStopTimeRatio() < MoveTimer)
			{
				Owner.SetMoveState(MoveState.Idle);
				MoveTimer = 0.0f;

				// 도착
				Tile lastTargetTile = Owner.GetLastTargetTile();
				Tile targetTile     = Owner.GetTargetTile();
				// Tile messages go out only when the stop lands on a different tile, so a turn in
				// place sends none.
				if (lastTargetTile != targetTile)
				{
					// The old tile hears "OnLeaveFinish" only now, at the end of the move, just
					// before the new tile hears "OnArrive"; COnWater pairs its speed changes on
					// these two messages.
					lastTargetTile.DispatchMessage("OnLeaveFinish", Owner);
					Owner.SetLastTargetTile(targetTile);
					// The floor-change flag is cleared on arrival so the next step uses the
					// ordinary HeightRatio.
					Owner.IsFloorChanged = false;

					targetTile.DispatchMessage("OnArrive", Owner);
					Owner.DispatchMessage("IndexChanged", Owner);
				}

				// Queued on every completed stop, whether or not the tile changed.
				Owner.EnqueueMessage("OnStop", null);
				Owner.RemoveFlag(StateFlag.ForceMoving);
			}
		}


		//==============================================================================
		// 좌표를 계산하는 함수
		//==============================================================================
		public Vector3 MoveCoordinate(Vector3 targetPosition)
		{
			// The timer advances by speed-scaled time and is clamped at the move time ratio, so
			// the lerp factor never passes 1 and the last frame lands exactly on the target.
			// Example: ratio 1, speed 2, 0.1 s frames add 0.2 each, reaching 1 after five frames.
			MoveTimer = MoveTimer + TimeMgr.GetTimeDelta() * Owner.GetCurrentSpeed();
			MoveTimer = Mathf.Min(MoveTimer, Owner.GetMoveTimeRatio());
			// Interpolation starts from PrevPosition, which the caller sets when the move begins.
			Owner.Coordinate = Vector3.Lerp(Owner.PrevPosition, targetPosition, MoveTimer / Owner.GetMoveTimeRatio());

			return Owner.Coordinate;
		}


		//==============================================================================
		// 높이를 계산하는 함수
		//==============================================================================
		public Vector3 MoveHeight(float ratio = 1.0f)
		{
			// 사인 곡선 형태로 튀어나오도록 계산 (0.0 ~ 1.0)
			float sin = Mathf.Sin(Mathf.PI * MoveTimer / Owner.GetMoveTimeRatio());

			// At the end of a step the sine of a float pi comes out a tiny negative number, so the
			// clamp makes the final lift exactly 0 and the position can match the target for the
			// end test in Moving. Halfway through, the lift is 1 times ratio.
			return Vector3.up * (sin < 0 ? 0 : sin) * ratio;
		}
	}
}
