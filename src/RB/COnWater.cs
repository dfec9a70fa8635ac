/*
 * Changes the speed of objects that arrive on and leave this tile. It responds to the "OnArrive"
 * and "OnLeaveFinish" messages sent by CMovement.Stopping with the moving object as argument,
 * multiplying on arrival and dividing by the same factor on leaving. An object with a RapidOnWater
 * component uses that component's Options[1]; any other object without IgnoreLion uses this
 * component's Options[0]; an IgnoreLion object is left unchanged. The multiply and divide cancel
 * only if the object's components are the same at both times.
 */
using UnityEngine;
using Common;

namespace RB
{
    //==============================================================================
    // 물 위를 지나갈 때 자신과 레이트 설정
    //==============================================================================
    public class COnWater : RabbitComponent
    {
        //==============================================================================
        // 생성된 컴포넌트가 초기화될 때 호출되는 함수.
        //==============================================================================
        public COnWater() : base()
        {
        }


        //==============================================================================
        // 메세지 처리 함수.
        //==============================================================================
        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
			{
                // obj is the arriving object, not this component's owner.
                case "OnArrive":
                    // 속도 상승
                    if (obj.HasComponent("RapidOnWater"))
                    {
                        var buffData = GameMgr.DataMgr.ComponentDataMgr.GetData("RapidOnWater");
                        // The RapidOnWater branch comes first, so an object that has both
                        // RapidOnWater and IgnoreLion still gets the RapidOnWater factor.
                        obj.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[1]));
                    }
                    // IgnoreLion 컴포넌트가 있는 경우 제외
                    else if (!obj.HasComponent("IgnoreLion"))
                    {
                        // Key is this component's own data row, so each water tile type can carry
                        // its own factor.
                        var buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
                        obj.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[0]));
                    }

                    // Sound and effect play on every arrival, even when no speed change applied;
                    // the effect is placed at the tile, not the object.
                    PlaySound(0);
					PlayEffect(0, Owner.Transform);

					break;

                // Tests the same components in the same order as "OnArrive" so the divide reverses
                // the multiply done there.
                case "OnLeaveFinish":
                    if (obj.HasComponent("RapidOnWater"))
                    {
                        var buffData = GameMgr.DataMgr.ComponentDataMgr.GetData("RapidOnWater");
                        obj.DivideCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[1]));
                    }
                    else if (!obj.HasComponent("IgnoreLion"))
                    {
                        var buffData = GameMgr.DataMgr.ComponentDataMgr.GetData(Key);
                        obj.DivideCurrentSpeed(BRIVETIXUtil.PerMil(buffData.Options[0]));
                    }

                    break;
            }
        }
    }
}
