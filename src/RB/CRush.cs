/*
 * Rush charges the owner in a straight line at a target in the same row or column that is also in
 * sight. Fire starts a directional search. When the search succeeds, the owner gets the Rushing
 * flag, faces the rush direction and stamps in place with a small bounce for about a second. It
 * then moves one tile per stop in that direction until it can't continue. At that point the flag
 * is cleared and the controller re-evaluates through TryTrace. A failed search clears the flag and
 * falls back to Patrol. While Rushing is set, CanChangeState blocks other behaviours.
 */
using UnityEngine;

namespace RB
{
    public class CRush : CBehaviour
    {
        public enum RushStateType
        {
            Idle,
            Stamping,
            Rushing
        }

        public RushStateType RushState;
        public DirectionType RushDirection;
        public float ElapsedTime;

        public CRush() { }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        if (Owner.HasFlag(StateFlag.ForceMoving))
                        {
                            // Forced movement clears the direction, so any later NextMove ends the
                            // rush.
                            RushDirection = DirectionType.None;
                            return;
                        }

                        if (RushState == RushStateType.Rushing)
                        {
                            // Each completed step reserves the next tile in the same direction.
                            NextMove(RushDirection);
                        }
                    }
                    break;

                case "OnSearchFinish":
                    {
                        if (MoveComponent.Pathfinder.PathfindingState == CPathfinder.AStarState.Success)
                        {
                            Owner.AddFlag(StateFlag.Rushing);
                            Controller.CurrentComponentKey = "Rush";
                            Owner.GetDialog().Dialog(Emotion.Exclamation, true, 1.5f);
                            Owner.SetSpinDirection(RushDirection);
                            RushState = RushStateType.Stamping;
                        }
                        else
                        {
                            Owner.RemoveFlag(StateFlag.Rushing);
                            Controller.FireComponent("Patrol");
                        }
                    }
                    break;
            }
        }

        public override void ManagedUpdate()
        {
            if (RushState == RushStateType.Stamping)
            {
                ElapsedTime += TimeMgr.GetTimeDelta();
                // The move timer runs six times faster than real time here, which drives the
                // bounce.
                MoveComponent.MoveTimer += TimeMgr.GetTimeDelta() * 3.0f * 2;

                // Only the positive half of the sine lifts the owner, up to 0.2 units. For
                // example, a timer-to-ratio value of 0.5 gives 0.2, and 1.5 gives a negative value
                // that is clamped to 0.
                float y = Mathf.Sin(Mathf.PI * MoveComponent.MoveTimer / Owner.GetMoveTimeRatio()) * 0.2f;
                y = y < 0f ? 0 : y;
                Owner.SetPosition(Owner.GetTargetPosition() + Vector3.up * y);

                // After more than one second of stamping, the rush begins.
                if (1f < ElapsedTime)
                {
                    RushState = RushStateType.Rushing;
                    ElapsedTime = 0;
                    MoveComponent.Reset();
                    NextMove(RushDirection);
                }
            }
        }

        /// <summary>
        /// The object must be non-null. It is recorded as LastTraceTarget even when the rush does
        /// not start.
        /// </summary>
        public override bool Fire(RabbitObject obj)
        {
            if (Owner.CanMove() == false)
            {
                return false;
            }
            int targetIndex = obj.GetIndex();
            Controller.LastTraceTarget = obj;
            RushDirection = GetCrossSightDirection(targetIndex);
            if (RushDirection != DirectionType.None)
            {
                if (Controller.SightCheck(targetIndex))
                {
                    MoveComponent.Pathfinder.Reset();
                    MoveComponent.Pathfinder.StartIndex = Owner.GetIndex();
                    MoveComponent.Pathfinder.EndIndex = targetIndex;
                    MoveComponent.Pathfinder.Pathfinding(RushDirection);
                    RushState = RushStateType.Stamping;
                    return true;
                }
                else
                {
                    // The target is in line but out of sight or blocked, so the owner falls back
                    // to Patrol and Rush declines.
                    Controller.FireComponent("Patrol");
                }
            }
            return false;
        }

        /// <summary>
        /// The floor is ignored by taking each index modulo the area size. For example, with width
        /// 5, the owner at 7 and the target at 9 share row 1, so the result is Right.
        /// </summary>
        private DirectionType GetCrossSightDirection(int targetIndex)
        {
            // The floor is dropped by taking the index modulo the area size.
            int targetAreaIndex = targetIndex % RabbitObjectMgr.MapProperty.AreaSize();
            int ownerAreaIndex = Owner.GetIndex() % RabbitObjectMgr.MapProperty.AreaSize();

            // Cross Check
            int ownerHeight = ownerAreaIndex / RabbitObjectMgr.MapProperty.Width;
            int ownerWidth = ownerAreaIndex % RabbitObjectMgr.MapProperty.Width;
            int targetHeight = targetAreaIndex / RabbitObjectMgr.MapProperty.Width;
            int targetWidth = targetAreaIndex % RabbitObjectMgr.MapProperty.Width;
            // A shared row gives Left or Right and is checked before a shared column. For example,
            // with width 5, owner 2 and target 12 share column 2, which gives Forward.
            if (ownerHeight == targetHeight)
            {
                return (ownerAreaIndex < targetAreaIndex) ? DirectionType.Right : DirectionType.Left;
            }
            if (ownerWidth == targetWidth)
            {
                return (ownerAreaIndex < targetAreaIndex) ? DirectionType.Forward : DirectionType.Back;
            }
            return DirectionType.None;
        }

        /// <summary>
        /// Continues the rush one tile at a time. It stops when the direction is None, the owner
        /// can't move, the current tile can't be left, or there is no next index. Stopping clears
        /// Rushing and hands control back through TryTrace.
        /// </summary>
        private void NextMove(DirectionType type)
        {
            if (type != DirectionType.None)
            {
                if (Owner.CanMove())
                {
                    Owner.SetSpinDirection(type);
                    if (Owner.GetLastTargetTile().CanLeave())
                    {
                        int nextIndex = Owner.CalcIndexToMove(type);
                        if (nextIndex != -1)
                        {
                            Owner.ReserveNextIndexToMove(nextIndex);
                            return;
                        }
                    }
                }
            }
            Owner.RemoveFlag(StateFlag.Rushing);
            Controller.TryTrace(Controller.LastTraceTarget);
        }
    }
}
