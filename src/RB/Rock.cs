using UnityEngine;

namespace RB
{
    /// <summary>
    /// 돌.
    /// </summary>
    public sealed class Rock : StaticObject
    {
        #region Override StaticObject function

        /// <summary>
        /// Target에 의해 파괴될 수 있는 트랩인지 체크.
        /// 돌은 CanBreakRock을 가진 당근토끼나 돌진 중인 객체만 깰 수 있다.
        /// </summary>
        public override bool CanBreakBy(RabbitObject target)
        {
            // Both cases need CanBreakRock; a player or a rushing object without it cannot break
            // the rock.
            if (target.HasFlag(StateFlag.Player) && target.HasComponent("CanBreakRock"))
            {
                return true;
            }
            else if (target.HasFlag(StateFlag.Rushing) && target.HasComponent("CanBreakRock"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 특정 이벤트 처리.
        /// </summary>
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    {
                        if (!CanBreakBy(obj))
                        {
                            return;
                        }

                        // The rock sleeps after it breaks. The effect is played on the parent
                        // because this object goes to sleep.
                        ReserveSleep();
                        PlaySound(0);
                        PlayEffect(0, Transform.parent);
                        break;
                    }
            }
        }

        #endregion
    }
}
