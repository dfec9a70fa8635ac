/*
 * Return paths the owner back to its home index and then takes one path step per second. If the
 * search fails, it records where the owner was and hands over to Patrol with the owner as
 * argument, so Patrol centres on that spot. A successful search clears the record. Within one tile
 * of home it gives way to Patrol immediately.
 */
using UnityEngine;

namespace RB
{
    public class CReturn : CBehaviour
    {
        public enum ReturnStateType
        {
            WaitForMove,
            NextWay
        }

        public ReturnStateType ReturnState;
        public float ElapsedTime;
        public int ReturnFailedIndex;

        public CReturn() { }

        protected override void InitSub()
        {
            // -1 means no failure is recorded; CPatrol reads this field.
            ReturnFailedIndex = -1;
        }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        if (Controller.FireComponent("Trace", Controller.LastTraceTarget) == false)
                        {
                            if (ReturnState == ReturnStateType.WaitForMove)
                            {
                                ReturnState = ReturnStateType.NextWay;
                            }
                        }
                    }
                    break;

                case "OnSearchFinish":
                    {
                        if (MoveComponent.Pathfinder.PathfindingState == CPathfinder.AStarState.Failed)
                        {
                            // Only the first failure point is kept, until a later search succeeds.
                            if (ReturnFailedIndex == -1)
                            {
                                ReturnFailedIndex = Owner.GetIndex();
                            }
                            Controller.FireComponent("Patrol", Owner);
                        }
                        else
                        {
                            ReturnFailedIndex = -1;
                            if (ReturnState == ReturnStateType.WaitForMove)
                            {
                                ReturnState = ReturnStateType.NextWay;
                            }
                        }
                    }
                    break;
            }
        }

        public override void ManagedUpdate()
        {
            if (ReturnState == ReturnStateType.NextWay)
            {
                ElapsedTime += TimeMgr.GetTimeDelta();
                // For example, at 60 frames per second about 60 updates accumulate before each
                // step.
                if (ElapsedTime < 1f)
                {
                    return;
                }
                ElapsedTime = 0;

                int nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                if (nextIndex != -1)
                {
                    // If the reservation fails, the state stays NextWay and the step is retried a
                    // second later.
                    if (Owner.ReserveNextIndexToMove(nextIndex))
                    {
                        MoveComponent.Pathfinder.PopNextWay();
                        ReturnState = ReturnStateType.WaitForMove;
                    }
                }
                else
                {
                    // With the path used up the owner is home, so Patrol takes over.
                    ReturnState = ReturnStateType.WaitForMove;
                    Controller.FireComponent("Patrol");
                }
            }
        }

        public override bool Fire(RabbitObject obj)
        {
            // A search in progress is not interrupted.
            if (MoveComponent.Pathfinder.PathfindingState == CPathfinder.AStarState.Finding)
            {
                return false;
            }

            int homeIndex = Controller.GetHomeIndex();
            if (homeIndex == -1)
            {
                return false;
            }

            int dist = RabbitObjectMgr.MapProperty.DistanceIgnoreFloor(homeIndex, Owner.GetIndex());
            // For example, a distance of 1 ignoring floors counts as home: Patrol is fired and
            // Return declines.
            if (dist < 2)
            {
                Controller.FireComponent("Patrol");
                return false;
            }

            if (homeIndex == Owner.GetIndex())
            {
                Controller.FireComponent("Patrol");
                return false;
            }

            MoveComponent.Pathfinder.Reset();
            MoveComponent.Pathfinder.StartIndex = Owner.GetIndex();
            MoveComponent.Pathfinder.EndIndex = homeIndex;
            // The question emote shows when Return takes over from Trace.
            if (Controller.CurrentComponentKey == "Trace")
            {
                Owner.GetDialog().Dialog(Emotion.Question, true, 1.5f);
            }
            MoveComponent.Pathfinder.Pathfinding();
            return true;
        }
    }
}
