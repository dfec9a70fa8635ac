using UnityEngine;

namespace RB
{
	//==============================================================================
	// 버프 : 터치한 개체를 질질 상태로 만듦.
	//==============================================================================
	public class CBuffSlime : CBuff
	{
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CBuffSlime() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void SetData()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			// Duration in per mil, adjusted by the slime increase and decrease keys.
			RunTime = CalcRunTime("IncreaseSlime", "DecreaseSlime", BRIVETIXUtil.PerMil(buffData.RunTime));
			ElapsedTime = 0.0f;
		}

		//==============================================================================
		// 버프가 적용될 때 호출되는 함수.
		//==============================================================================
		protected override bool StartInternal()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);

			// 확성기 경우
			Caller.RemoveFromSpeakers();
			// 슬로우 적용
			Owner.AddFlag(StateFlag.Slow);
			// Speed is multiplied by the per-mil factor, e.g. 500 becomes 0.5, which halves speed.
			// StopInternal divides by the same factor.
			Owner.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[0]));
			// caller가 owner를 잡고 있는 상태로 변경
			Owner.Carry(Caller, Vector3.zero, Vector3.zero);

			// Owner is carried at a zero offset, so it sits exactly on the Caller while slowed.
			return true;
		}

		//==============================================================================
		// 버프가 회수될 때 호출되는 함수.
		//==============================================================================
		protected override bool StopInternal()
		{
			// Options[0] is re-read so the divide cancels the start multiply.
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			// 해제
			Caller.ReserveSleep();
			// 속도 변경
			Owner.DivideCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[0]));
			// 슬로우 해제
			Owner.RemoveFlag(StateFlag.Slow);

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
