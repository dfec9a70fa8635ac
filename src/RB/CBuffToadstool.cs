/*
 * Shrinks the owner over time by a scale factor from data and doubles its jump height while the
 * buff runs. On stop the scale is divided back at once rather than animated, and the jump height
 * is reset from the owner's object data instead of halved.
 */
using UnityEngine;

namespace RB
{
	//==============================================================================
	// 버프 : 터치한 개체를 독버섯 상태로 만듦.
	//==============================================================================
	public class CBuffToadstool : CBuff
	{
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CBuffToadstool() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void SetData()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			RunTime = CalcRunTime("IncreaseToadstool", "DecreaseToadstool", BRIVETIXUtil.PerMil(buffData.RunTime));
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
			// 슈퍼 작아지기
			Owner.AddFlag(StateFlag.Tiny);
			// Options[0] is passed to the scale calls as it is, not through PerMil as the speed
			// buffs do.
			Owner.MultipleScaleRatio(buffData.Options[0]);
			// Options[1] sets how long the scale change animates; StartScaling must come after
			// both setters so it uses them.
			Owner.SetScalingTime(buffData.Options[1]);
			Owner.StartScaling();
			// 2배로 점프
			Owner.SetJumpHeight(Owner.Status.JumpHeight * 2.0f);

			return true;
		}

		//==============================================================================
		// 버프가 회수될 때 호출되는 함수.
		//==============================================================================
		protected override bool StopInternal()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			// Object data for the owner's id holds the base jump height used to restore it.
			DataClass.ObjectData objData = GameMgr.DataMgr.ObjectDataMgr.GetData(Owner.GetId());
			// 스케일 변경
			Owner.DivideScaleRatioInstant(buffData.Options[0]);
			// The scale is divided back before the Tiny flag is removed, so the owner is never
			// un-flagged while still scaled down.
			Owner.RemoveFlag(StateFlag.Tiny);
			// 점프 복구
			Owner.SetJumpHeight(BRIVETIXUtil.PerMil(objData.JumpHeight));

			return base.StopInternal();
		}
	}
}
