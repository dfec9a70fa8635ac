/*
 * Holds the owner in place for the buff's run time by messaging its own components. "Trapped"
 * switches CMovement into its trapped hop, and on stop "OnIdle" returns it to idle at a reset
 * position before "OnStop" is queued.
 */
using UnityEngine;

namespace RB
{
	//==============================================================================
	// 버프 : 구조물을 행동을 억제시킴.
	//==============================================================================
	public class CBuffTrap : CBuff
	{
		//==============================================================================
		// 생성된 컴포넌트가 초기화될 때 호출되는 함수.
		//==============================================================================
		public CBuffTrap() : base()
		{
		}

		//==============================================================================
		// 초기화될 때 호출되는 함수.
		//==============================================================================
		protected override void SetData()
		{
			DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
			RunTime = CalcRunTime("IncreaseTrap", "DecreaseTrap", BRIVETIXUtil.PerMil(buffData.RunTime));
			ElapsedTime = 0.0f;
		}

		//==============================================================================
		// 버프가 적용될 때 호출되는 함수.
		//==============================================================================
		protected override bool StartInternal()
		{
			// CMovement handles "Trapped" by setting MoveState.Trapped, so the owner stops
			// travelling.
			Owner.DispatchMessage("Trapped", null);
			// Shows an embarrassed emotion on the owner's dialog with 1.5 as its time argument.
			Owner.GetDialog().Dialog(Emotion.Embarrass, true, 1.5f);

			return true;
		}

		//==============================================================================
		// 버프가 회수될 때 호출되는 함수.
		//==============================================================================
		protected override bool StopInternal()
		{
			// CMovement handles "OnIdle" by setting MoveState.Idle and calling ResetPosition.
			Owner.DispatchMessage("OnIdle", null);
			// Queues the same "OnStop" that CMovement.Stopping sends after a normal arrival, so
			// stop listeners such as CSpeedOnTile run again.
			Owner.EnqueueMessage("OnStop", null);

			return base.StopInternal();
		}
	}
}
