/*
 * Turns the owner into the player: it adds a solid collider, sets the Player flag, and moves the
 * owner one tile per direction input. On each tile change it forwards "IndexChanged" to the world,
 * counts a step and updates the blind-state image from TileMgr.BlindTest. Move leaves the owner in
 * MoveState.Moving with PrevPosition set, which CMovement then animates toward the target tile.
 */
using UnityEngine;

namespace RB
{
	public class CPlayer : RabbitComponent
	{
		//==============================================================================
		// 생성할 때 호출되는 함수
		//==============================================================================
		public CPlayer() : base()
		{
		}
		

		//==============================================================================
		//								Public Field
		//==============================================================================
		public SphereCollider	PhysicsCollider;


		//==============================================================================
		// 초기화할 때 호출되는 함수
		//==============================================================================
		protected override void InitInternal()
		{
			// GO에 컴포넌트 추가
			var sphereCollider = Owner.GameObject.GetComponent<SphereCollider>();
			// The existing sphere collider serves as the trigger used by CCollision; a second,
			// non-trigger collider with the same centre and radius gives the player physical
			// contact as well.
			if (sphereCollider != null)
			{
				PhysicsCollider = Owner.GameObject.AddComponent<SphereCollider>();
				PhysicsCollider.isTrigger = false;
				PhysicsCollider.center = sphereCollider.center;
				PhysicsCollider.radius = sphereCollider.radius;
			}

			// CCollision reads this flag to decide the player-only outcomes of a collision.
			Owner.AddFlag(StateFlag.Player);
			Owner.SetMoveTimeRatio(1.0f, 0.0f);

			Start();
		}

		//==============================================================================
		// 메세지
		//==============================================================================
		public override void OnMessage(string message, RabbitObject obj)
		{
			switch (message)
			{
				case "IndexChanged":
					GameWorld.DispatchMessage("IndexChanged", obj);
					// Each tile change of the player counts as one step (a world change has no sender).
					if (obj != null)
						Mediator.AddStepsCount();

					// 암시장애 표시
					bool applied = TileMgr.BlindTest(Owner);
					// Alpha 0.5 when BlindTest reports the blind state applies, full opacity
					// otherwise.
					Mediator.RabbitScene.BlindStateImage.color = new Color(1.0f, 1.0f, 1.0f, applied ? 0.5f : 1.0f);
					break;
			}
		}


		protected override bool StopInternal()
		{
			// Only the added physics collider is disabled; without one from InitInternal this
			// would have nothing to act on.
			PhysicsCollider.enabled = false;

			return true;
		}


		//==============================================================================
		// 움직임
		//==============================================================================
		public void Move(DirectionType type)
		{
			if (type == DirectionType.None)
			{
				return;
			}

			if (Owner.HasFlag(StateFlag.Dead))
			{
				return;
			}

			// 이동 시 함정 벗어나기
			if (Owner.IsMoveState(MoveState.Trapped))
			{
				// A trapped player turns to face the input but still goes on to the CanMove check.
				Owner.SetSpinDirection(type);
			}

			if (!Owner.CanMove())
			{
				return;
			}

			// 펫 타일과 목적지 타일의 관계에 따른 탐색
			if (Owner.LastTargetTile.CanLeave())
			{
				// -1 means no reachable tile in that direction; the player then only turns.
				int index = Owner.CalcIndexToMove(type);
				if (index != -1)
				{
					// MoveProcess runs before SetTargetTile, so it sees the previous target.
					Owner.MoveProcess(index);
					Owner.SetTargetTile(TileMgr.GetTile(index));
				}
				else
				{
					Owner.SetSpinDirection(type);
				}
			}
			// Leave 금지 구역
			else
			{
				Owner.SetSpinDirection(type);
			}

			// Reached on a turn in place as well; the owner then moves from where it stands to its
			// unchanged target tile. PrevPosition is the start point of CMovement's interpolation,
			// and parenting to the target tile keeps the owner attached to it.
			Owner.PrevPosition = Owner.Transform.position;
			Owner.Transform.SetParent(Owner.TargetTile.Transform);
			Owner.SetMoveState(MoveState.Moving);
		}
	}
}
