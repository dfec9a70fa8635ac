using UnityEngine;

namespace RB
{
	//==============================================================================
	// 충돌 정보 처리
	//==============================================================================
	public class CCollision : RabbitComponent
	{
		//==============================================================================
		//								Public Field
		//==============================================================================
		public SphereCollider	TriggerCollider;
		/// <summary>
		/// This is set on the other object when this one bumps it, so a single object is knocked
		/// back at most once.
		/// </summary>
		public bool				IsBumped;

		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CCollision() : base()
		{

		}


		//==============================================================================
		// 초기화 함수.
		//==============================================================================
		protected override void InitInternal()
		{
			TriggerCollider = Owner.GameObject.GetComponent<SphereCollider>();
			// The existing sphere is turned into a trigger; StopInternal reverts it.
			TriggerCollider.isTrigger = true;

			Start();
		}


		//==============================================================================
		// 메세지
		//==============================================================================
		public override void OnMessage(string message, RabbitObject obj)
		{
			switch (message)
			{
				case "OnCollision":
					// 무시하는 조건
					if (obj == null || obj.HasFlag(StateFlag.Dead))
					{
						return;
					}

					// 스스로 사망상태 : 다른 객체를 넉백
					if (Owner.HasFlag(StateFlag.Dead))
					{
						// Only a dead player pushes others away, and only objects that have not
						// already been bumped.
						if (Owner.HasFlag(StateFlag.Player))
						{
							// 넉백
							var collision = obj.GetComponent<CCollision>("Collision");
							if (!collision.IsBumped)
							{
								Owner.Bump(obj);
								collision.IsBumped = true;
							}
						}

						return;
					}

					// 충돌당한 객체가 동적 객체일 때
					if (obj.GetObjectType() == RabbitObjectType.Dynamic)
					{
						// 몸집이 작으면 스치고 지나감.
						if (!(obj.GetCurrentScaleRatio() < this.Owner.CurrentScaleRatio))
						{
							// 충돌 객체의 몸집이 더 크거나 충돌 객체가 돌진 상태일 때 압사
							if (this.Owner.CurrentScaleRatio < obj.GetCurrentScaleRatio() ||
								obj.HasFlag(StateFlag.Rushing))
							{
								this.Owner.Press();
							}

							// 공격력이 있는 대상과 충돌하면 사망.
							if (Owner.HasFlag(StateFlag.Player) && obj.CanAttack())
							{
								Owner.Die();

								// A player who has just been pressed dies in place and is not
								// knocked back.
								if (!Owner.HasFlag(StateFlag.Pressed))
								{
									Owner.Bump(obj);
								}

								var collision = obj.GetComponent<CCollision>("Collision");
								if (!collision.IsBumped)
								{
									// The attacker is marked as bumped even when no bump occurred,
									// which blocks later dead-player knockbacks from it.
									collision.IsBumped = true;
								}

								return;
							}
						}

						// 식용일 경우 : 압사하지 않는 객체만 먹을 수 있음.
						if (!Owner.HasFlag(StateFlag.Pressed) && Owner.HasFlag(StateFlag.CanEat) && obj.HasFlag(StateFlag.Edible))
						{
							// Eating is checked after crushing, so an owner pressed in this same
							// collision cannot eat.
							obj.Eaten(Owner);
						}
					}

					break;
			}
		}

		protected override bool StopInternal()
		{
			TriggerCollider.isTrigger = false;

			return true;
		}
	}
}
