/*
 * Speeds the owner up by a data-driven factor for a limited run time and shows an effect while it
 * lasts. StartInternal multiplies the owner's current speed by Options[0] and keeps the spawned
 * effect, and StopInternal divides by the same factor and returns that effect, so the two calls
 * must come as a pair.
 */
using UnityEngine;

namespace RB
{
    //==============================================================================
    // 버프 : 터치한 개체를 행운의 상태로 만듦.
    //==============================================================================
    public class CBuffClover : CBuff
    {
        //==============================================================================
        //								Private Field
        //==============================================================================
        Effect _effect;   // 이펙트

        //==============================================================================
        // 생성된 컴포넌트가 초기화될 때 호출되는 함수.
        //==============================================================================
        public CBuffClover() : base()
        {
        }

        //==============================================================================
        // 초기화될 때 호출되는 함수.
        //==============================================================================
        protected override void SetData()
        {
            // The component data row is looked up by this buff's Key; RunTime and Options all come
            // from it.
            DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
            // The base run time from data passes through CalcRunTime together with the two named
            // modifier keys, so the final duration can differ from the table value.
            RunTime = CalcRunTime("IncreaseClover", "DecreaseClover", BRIVETIXUtil.PerMil(buffData.RunTime));
            // Zeroing ElapsedTime makes each SetData start a fresh countdown.
            ElapsedTime = 0.0f;
        }

        //==============================================================================
        // 버프가 적용될 때 호출되는 함수.
        //==============================================================================
        protected override bool StartInternal()
        {
            DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);

            // 속도 증가
            Owner.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[0]));

            // The effect is stored so StopInternal can hand back the same instance.
            this._effect = PlayEffect(0, Owner.Transform);

            return true;
        }

        //==============================================================================
        // 버프가 회수될 때 호출되는 함수.
        //==============================================================================
        protected override bool StopInternal()
        {
            // The factor is read again from data rather than cached; division by the same value
            // undoes the multiply, e.g. speed 4 times factor f then divided by f is 4 again.
            DataClass.ComponentData buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);

            // 속도 원상복구
            Owner.DivideCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[0]));

            // 이펙트가 활성화되어 있을 경우 비활성화
            if (this._effect)
            {
                // Only a live effect is returned; a buff whose effect failed to spawn still stops
                // cleanly.
                this._effect.Return();
            }

            return base.StopInternal();
        }
    }
}
