/*
 * Trace chases a target object. Fire refuses hidden targets, targets ignoring trace, and owners
 * without CanTrace. If the controller has a Rush behaviour and the target is not noisy, Fire
 * passes the work to Rush instead. Otherwise it records the target and searches a path to it when
 * the target is in sight or noisy. In NextWay, path steps are reserved every update without delay.
 * Every stop re-runs the controller's TryTrace, so the path follows the target's current position.
 */
using UnityEngine;

namespace RB
{
    public class CTrace : CBehaviour
    {
        public enum TraceStateType
        {
            WaitForMove,
            NextWay
        }

        public TraceStateType TraceState;

        public CTrace() { }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        if (Owner.CanMove() == false)
                        {
                            return;
                        }

                        if (MoveComponent.Pathfinder.PathfindingState == CPathfinder.AStarState.Failed)
                        {
                            return;
                        }

                        // A fresh search toward the target's current index runs before the state
                        // turns NextWay.
                        Controller.TryTrace(Controller.LastTraceTarget);
                        TraceState = TraceStateType.NextWay;
                    }
                    break;

                case "OnSearchFinish":
                    {
                        if (Owner.CanMove() == false)
                        {
                            return;
                        }

                        if (MoveComponent.Pathfinder.PathfindingState == CPathfinder.AStarState.Failed)
                        {
                            return;
                        }

                        TraceState = TraceStateType.NextWay;
                    }
                    break;
            }
        }

        public override void ManagedUpdate()
        {
            if (TraceState == TraceStateType.NextWay)
            {
                int nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                if (nextIndex != -1)
                {
                    // A path node equal to the owner's own tile is dropped before the next one is
                    // used.
                    if (nextIndex == Owner.GetIndex())
                    {
                        MoveComponent.Pathfinder.PopNextWay();
                        nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                    }

                    if (Owner.ReserveNextIndexToMove(nextIndex))
                    {
                        MoveComponent.Pathfinder.PopNextWay();
                        TraceState = TraceStateType.WaitForMove;
                    }
                    else
                    {
                        // The step is blocked and the owner is not on the target's tile, so the
                        // controller re-evaluates.
                        if (Owner.GetIndex() != Controller.LastTraceTarget.GetIndex())
                        {
                            Controller.TryTrace(Controller.LastTraceTarget);
                        }
                    }
                }
                else
                {
                    // The path is used up; unless the owner has reached the target, tracing is
                    // tried again.
                    TraceState = TraceStateType.WaitForMove;
                    if (Owner.GetIndex() != Controller.LastTraceTarget.GetIndex())
                    {
                        Controller.TryTrace(Controller.LastTraceTarget);
                    }
                }
            }
        }

        /// <summary>
        /// A noisy target never counts as hiding. An owner with "IgnoreHiding" sees through hiding.
        /// </summary>
        protected bool IsHiding(RabbitObject target)
        {
            if (target.HasFlag(StateFlag.Noisy))
            {
                return false;
            }
            if (Owner.HasComponent("IgnoreHiding"))
            {
                return false;
            }
            if (target.HasFlag(StateFlag.Hiding))
            {
                return true;
            }
            return false;
        }

        public override bool Fire(RabbitObject obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (IsHiding(obj))
            {
                return false;
            }

            // Trace always declines here, whether Rush fired or not. When Rush fires, it has
            // already become the current behaviour through the nested FireComponent.
            if (Controller.HasComponent("Rush") && obj.HasFlag(StateFlag.Noisy) == false)
            {
                if (Controller.FireComponent("Rush", obj))
                {
                    return false;
                }
                return false;
            }

            if (obj.HasComponent(ComponentSubType.IgnoreTrace, Owner.GetSubType()))
            {
                return false;
            }

            if (Owner.HasFlag(StateFlag.CanTrace) == false)
            {
                return false;
            }

            int targetIndex = obj.GetIndex();
            Controller.LastTraceTarget = obj;

            // A noisy target is traced regardless of sight. If sight is lost while Trace is
            // already current and a path step remains, Trace keeps that old path and reports
            // success without a new search.
            if (obj.HasFlag(StateFlag.Noisy) == false && Controller.SightCheck(targetIndex) == false)
            {
                if (Controller.CurrentComponentKey == "Trace")
                {
                    int nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                    if (nextIndex != -1)
                    {
                        if (TileMgr.IsValidTile(nextIndex) == -1)
                        {
                        }
                        return true;
                    }
                }
                return false;
            }

            MoveComponent.Pathfinder.Reset();
            MoveComponent.Pathfinder.StartIndex = Owner.GetIndex();
            MoveComponent.Pathfinder.EndIndex = targetIndex;
            // The exclamation emote shows only when tracing begins from another behaviour.
            if (Controller.CurrentComponentKey != "Trace")
            {
                Owner.GetDialog().Dialog(Emotion.Exclamation, true, 1.5f);
            }
            MoveComponent.Pathfinder.Pathfinding();
            return true;
        }

        /// <summary>
        /// These are the same five checks as the base class.
        /// </summary>
        public override bool CanChangeState()
        {
            if (Owner.IsMoveState(MoveState.Stay))
            {
                return false;
            }
            if (Owner.IsMoveState(MoveState.Trapped))
            {
                return false;
            }
            if (Owner.HasFlag(StateFlag.ForceMoving))
            {
                return false;
            }
            if (Owner.HasFlag(StateFlag.Dead))
            {
                return false;
            }
            if (Owner.HasFlag(StateFlag.Rushing))
            {
                return false;
            }
            return true;
        }
    }
}
