/*
 * Acts as the stage goal. It listens for the world's EatCarrot message and shows FinishEffect once
 * the decoded carrot count reaches zero. When the player arrives with no carrots left, it clears
 * the stage.
 */
using UnityEngine;

namespace RB
{
    /// <summary>
    /// 목표지점.
    /// 
    /// 모든 당근을 획득 후 진입 시 스테이지 성공.
    /// </summary>
    public sealed class Nest : StaticObject
    {
        public GameObject FinishEffect;

        public override void Init()
        {
            base.Init();

            // Registered here and removed in Terminate, so EatCarrot reaches OnMessageSub for the
            // object's whole life.
            GameWorld.AddListener("EatCarrot", this);
        }

        public override void Terminate()
        {
            GameWorld.RemoveListener("EatCarrot", this);
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        // An arrival that is not the player, or a count above zero, does nothing.
                        if (obj.HasFlag(StateFlag.Player) && CryptMgr.Decode(Mediator.RabbitScene.CarrotCount) == 0)
                        {
                            Mediator.RabbitScene.StageClear(RabbitScene.ClearState.Clear);
                            Persistent.SoundMgr.Stop();
                            PlaySound("FX_Clear");
                        }

                        break;
                    }
                case "EatCarrot":
                    {
                        FinishEffect.SetActive(CryptMgr.Decode(Mediator.RabbitScene.CarrotCount) == 0);
                        
                        break;
                    }
            }
        }
    }
}
