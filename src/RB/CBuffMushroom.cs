using UnityEngine;

namespace RB
{
	//==============================================================================
	// 버프 : 터치한 개체를 무럭무럭 버섯 상태로 만듦.
	//==============================================================================
	public class CBuffMushroom : CBuff
	{
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CBuffMushroom() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void SetData()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			// Duration in per mil, adjusted by the mushroom increase and decrease keys.
			RunTime = CalcRunTime("IncreaseMushroom", "DecreaseMushroom", BRIVETIXUtil.PerMil(buffData.RunTime));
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
			// 거대화 상태 추가
			Owner.AddFlag(StateFlag.Giant);
			// Options[0] is passed raw here, not through PerMil as with speed. StopInternal
			// divides by the same raw value.
			Owner.MultipleScaleRatio(buffData.Options[0]);
			Owner.SetScalingTime(buffData.Options[1]);
			// Growth is animated over Options[1], but StopInternal shrinks instantly rather than
			// animating back.
			Owner.StartScaling();

			return true;
		}

		//==============================================================================
		// 버프가 회수될 때 호출되는 함수.
		//==============================================================================
		protected override bool StopInternal()
		{
			// The data is re-read so the divide mirrors the multiply from StartInternal.
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			// 스케일 변경
			Owner.DivideScaleRatioInstant(buffData.Options[0]);
			// 거대화 상태 해제
			Owner.RemoveFlag(StateFlag.Giant);

			return base.StopInternal();
		}
	}
}
