/*
 * Handles water tiles, which scale an arriving object's current speed and undo the change when it
 * leaves. On "OnArrive", an object with RapidOnWater is multiplied by that component's option 1 as
 * a per-mil value, and any other object without IgnoreLion by SlowOnWater's option 0; sound and
 * effect 0 play in both cases. "OnLeaveFinish" divides by the same factor, which cancels only if
 * the object's components are unchanged between arriving and leaving.
 */
using DataClass;
using UnityEngine;

namespace RB
{
    public class WaterTile : Tile
    {
        public WaterTile()
            : base()
        { }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            // The base handling runs before the water reaction for every message.
            base.OnMessageSub(message, obj);

            switch (message)
            {
                case "OnArrive":
                    {
                        var waterData = GameMgr.DataMgr.ComponentDataMgr.GetData("SlowOnWater");

                        if (obj.HasComponent("RapidOnWater"))
                        {
                            var rapidData = GameMgr.DataMgr.ComponentDataMgr.GetData("RapidOnWater");
                            obj.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(rapidData.Options[1]));
                        }
                        else if (!obj.HasComponent("IgnoreLion"))
                        {
                            obj.MultipleCurrentSpeed(BRIVETIXUtil.PerMil(waterData.Options[0]));
                        }


                        PlaySound(0);
                        PlayEffect(0, Transform);
                    }
                    break;
                case "OnLeaveFinish":
                    {
                        // Checks the components in the same order as OnArrive, so the same factor
                        // is chosen for the division.
                        if (obj.HasComponent("RapidOnWater"))
                        {
                            var rapidData = GameMgr.DataMgr.ComponentDataMgr.GetData("RapidOnWater");
                            obj.DivideCurrentSpeed(BRIVETIXUtil.PerMil(rapidData.Options[1]));
                        }
                        else if (!obj.HasComponent("IgnoreLion"))
                        {
                            var waterData = GameMgr.DataMgr.ComponentDataMgr.GetData("SlowOnWater");
                            obj.DivideCurrentSpeed(BRIVETIXUtil.PerMil(waterData.Options[0]));
                        }

                    }
                    break;
            }
        }
    }
}
