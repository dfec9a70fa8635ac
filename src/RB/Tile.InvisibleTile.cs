using UnityEngine;

namespace RB
{
    /// <summary>
    /// 가상 타일.
    /// </summary>
    public class InvisibleTile : Tile
    {
        /// <summary>
        /// 탑승 가능한지 외부에 조건을 한번 더 거칠 때의 대리자.
        /// </summary>
        public System.Func<RabbitObject, bool> OnCanPlaceTo;

        public RabbitObject Owner;
        public void SetOwner(RabbitObject owner)
        {
            Owner = owner;
            // The tile copies its owner's move and stop timing so the two stay in step.
            SetMoveTimeRatio(owner.GetMoveTimeRatio(), owner.GetStopTimeRatio());
        }

        /// <summary>
        /// 컴포넌트별 처리.
        /// </summary>
        public override void OnMessageSub(string message, RabbitObject obj)
        {
            // The base tile handles the message first, then OnArrive and OnLeave are forwarded to
            // the owner. This is how Tree and the buffs react to riders.
            base.OnMessageSub(message, obj);

            switch (message)
            {
                case "OnArrive":
                    {
                        Owner.DispatchMessage("OnArrive", obj);
                        break;
                    }
                case "OnLeave":
                    {
                        Owner.DispatchMessage("OnLeave", obj);
                        break;
                    }
            }
        }

        /// <summary>
        /// 강제 이동 가능 여부 반환.
        /// </summary>
        public override bool CanForceMove(DirectionType toDir)
        {
            return Owner.CanForceMove(toDir);
        }

        /// <summary>
        /// 해당 객체가 무시당할 수 있는 객체인지 반환.
        /// 주인은 Owner에 진입 가능 여부를 위임.
        /// </summary>
        public override bool CanIgnore(RabbitObject obj, DirectionType toDir)
        {
            // An object may pass onto this tile if it can break the owner, or push it in a
            // direction the owner can move.
            if (Owner.CanBreakBy(obj))
            {
                return true;
            }
            else if (Owner.CanPushBy(obj) && Owner.CanForceMove(toDir))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 객체를 내려놓을 수 있는지 반환.
        /// 이 위의 캐릭터가 선확인 필요.
        /// </summary>
        /// <param name="obj">체크할 객체</param>
        public override bool CanPlaceTo(RabbitObject obj, DirectionType toDir)
        {
            // The owner's rule is checked first; the base tile rules apply only if it allows the
            // object.
            if (OnCanPlaceTo != null && OnCanPlaceTo(obj) == false)
            {
                return false;
            }

            return base.CanPlaceTo(obj, toDir);
        }

        /// <summary>
        /// 폭발에 의해 폭파 됨.
        /// </summary>
        public override void ExplodeSub(Vector3 pos)
        {
            base.ExplodeSub(pos);
            // An explosion on the tile also reaches the owner, which in turn makes the tile
            // explode.
            Owner.Explode(pos);
        }

        /// <summary>
        /// 반투명 변경.
        /// </summary>
        public override void SetTransparentSub(bool enable)
        {
            Owner.SetTransparent(enable);
        }

        /// <summary>
        /// 이동중인 객체를 반환.
        /// </summary>
        public override RabbitObject GetMovingObject()
        {
            // While the owner is moving, it is the moving object, so callers follow the owner
            // rather than the tile.
            if (Owner.IsMoveState(MoveState.Moving))
            {
                return Owner;
            }
            return base.GetMovingObject();
        }
    }
}
