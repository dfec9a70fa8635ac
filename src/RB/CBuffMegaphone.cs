using UnityEngine;

namespace RB
{
	//==============================================================================
	// 버프 : 터치한 개체를 확성기 상태로 만듦.
	//==============================================================================
	public class CBuffMegaphone : CBuff
	{
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CBuffMegaphone() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void SetData()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			// The duration is read in per mil and adjusted by the megaphone increase and decrease
			// keys.
			RunTime = CalcRunTime("IncreaseMegaphone", "DecreaseMegaphone", BRIVETIXUtil.PerMil(buffData.RunTime));
			ElapsedTime = 0.0f;
		}

		//==============================================================================
		// 버프가 적용될 때 호출되는 함수.
		//==============================================================================
		protected override bool StartInternal()
		{
			// 확성기 해제
			Caller.RemoveFromSpeakers();

			// 소음 상태 추가
			Owner.AddFlag(StateFlag.Noisy);

			// 확성기 시작 메세지
			GameWorld.DispatchMessage("MegaphoneStart", Owner);

			// 캘러로 캐리
			Owner.Carry(Caller, Vector3.up, Vector3.zero);

			// Owner is carried above the Caller by Vector3.up, so the two move together until the
			// buff stops.
			return true;
		}

		//==============================================================================
		// 버프가 회수될 때 호출되는 함수.
		//==============================================================================
		protected override bool StopInternal()
		{
			// 캘러 예약
			Caller.ReserveSleep();

			// 소음 상태 해제
			Owner.RemoveFlag(StateFlag.Noisy);

			// 확성기 종료 메세지
			GameWorld.DispatchMessage("MegaphoneEnd", Owner);

			// ReserveSleep on the Caller comes before the Noisy flag is removed and the end
			// message is sent. Listeners to MegaphoneEnd therefore already see the Caller
			// reserved.
			return base.StopInternal();
		}

		//==============================================================================
		// 업데이트 함수.
		//==============================================================================
		public override void ManagedUpdate()
		{
			base.ManagedUpdate();
		}
	}
}
