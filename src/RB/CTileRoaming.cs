/*
 * A roaming variant for roads that can be switch-driven. On a switch road, arriving at a tile does
 * not continue the walk; a "SwitchOn" message does. Fire searches with a direction computed from
 * start to end. IsTried blocks a second waypoint advance until a step has been taken. When the
 * road ends, only the Roaming flag is cleared: home is not changed and Patrol is not fired.
 * NextWayPoint here does not drop invalid waypoints.
 */
using UnityEngine;
using DataClass;

namespace RB
{
    public class CTileRoaming : CRoaming
    {
        /// <summary>
        /// Set when TryNextWay advances and searches; cleared as soon as a path step is found.
        /// While set, an empty path does not advance again, and SwitchOn retries the search to the
        /// same waypoint.
        /// </summary>
        public bool IsTried;

        public CTileRoaming() { }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        // On a switch road a stop leaves the state in WaitForMove until SwitchOn
                        // arrives.
                        if (RoamRoads[RoadIndex].IsSwitch == false)
                        {
                            if (RoamingState == RoamState.WaitForMove)
                            {
                                if (Owner.HasFlag(StateFlag.ForceMoving))
                                {
                                    return;
                                }
                                RoamingState = RoamState.NextWay;
                            }
                        }
                    }
                    break;

                case "SwitchOn":
                    {
                        if (IsTried)
                        {
                            Fire(null);
                        }
                        else
                        {
                            if (RoamingState == RoamState.WaitForMove)
                            {
                                if (Owner.HasFlag(StateFlag.ForceMoving))
                                {
                                    return;
                                }

                                if (Owner.CanMove())
                                {
                                    RoamingState = RoamState.NextWay;
                                }
                            }
                        }
                    }
                    break;

                case "OnSearchFinish":
                    {
                        if (RoamingState == RoamState.WaitForMove)
                        {
                            if (Owner.HasFlag(StateFlag.ForceMoving))
                            {
                                return;
                            }

                            if (Owner.CanMove())
                            {
                                RoamingState = RoamState.NextWay;
                            }
                        }
                    }
                    break;
            }
        }

        public override void ManagedUpdate()
        {
            if (RoamingState == RoamState.NextWay)
            {
                ElapsedTime += TimeMgr.GetTimeDelta();
                if (ElapsedTime < StayTime)
                {
                    return;
                }
                ElapsedTime = 0;
                StayTime = 0;
                RoamingState = RoamState.WaitForMove;
                int nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                if (nextIndex != -1)
                {
                    IsTried = false;
                    if (Owner.ReserveNextIndexToMove(nextIndex))
                    {
                        MoveComponent.Pathfinder.PopNextWay();
                    }
                    else
                    {
                        // On a switch road a blocked step is not re-searched; the owner waits for
                        // the next SwitchOn.
                        if(RoamRoads[RoadIndex].IsSwitch == false)
                        {
                            Fire(null);
                        }
                    }
                }
                else
                {
                    // For example, if the search launched by TryNextWay finds no path, the next
                    // pass sees IsTried set and stays put instead of skipping another waypoint.
                    if (IsTried == false)
                    {
                        TryNextWay();
                    }
                }
            }
        }

        public override bool Fire(RabbitObject obj)
        {
            MoveComponent.Pathfinder.Reset();
            MoveComponent.Pathfinder.PathfindingState = CPathfinder.AStarState.Failed;

            RoamRoad road = RoamRoads[RoadIndex];

            MoveComponent.Pathfinder.StartIndex = Owner.GetIndex();
            MoveComponent.Pathfinder.EndIndex = road.WayPoints[WayPointIndex].Index;
            // The search is given the direction from the owner's index to the waypoint.
            DirectionType dir = RabbitObjectMgr.MapProperty.CalcDirection(MoveComponent.Pathfinder.StartIndex, MoveComponent.Pathfinder.EndIndex);
            MoveComponent.Pathfinder.Pathfinding(dir);
            return true;
        }

        protected override void TryNextWay()
        {
            IsTried = true;
            if (NextWayPoint())
            {
                Fire(null);
            }
            else
            {
                // The controller's TryRoaming stops claiming the owner once this flag is gone.
                Owner.RemoveFlag(StateFlag.Roaming);
            }
        }

        /// <summary>
        /// Unlike the base class, the next waypoint is used even if its tile is invalid. For
        /// example, a Reverse road of three waypoints visits 0,1,2,1,0.
        /// </summary>
        protected override bool NextWayPoint()
        {
            StayTime = RoamRoads[RoadIndex].WayPoints[WayPointIndex].StayTime;

            switch (RoamRoads[RoadIndex].ReplayType)
            {
                case RoamRoad.PlayType.Loop:
                    {
                        WayPointIndex++;
                        if (WayPointIndex == RoamRoads[RoadIndex].WayPoints.Length)
                        {
                            WayPointIndex %= RoamRoads[RoadIndex].WayPoints.Length;
                        }
                    }
                    break;

                case RoamRoad.PlayType.Once:
                    {
                        WayPointIndex++;
                        if (WayPointIndex == RoamRoads[RoadIndex].WayPoints.Length)
                        {
                            WayPointIndex = RoamRoads[RoadIndex].WayPoints.Length - 1;
                            return false;
                        }
                    }
                    break;

                case RoamRoad.PlayType.Reverse:
                    {
                        WayPointIndex += IsReverse ? -1 : 1;
                        if (WayPointIndex == RoamRoads[RoadIndex].WayPoints.Length - 1)
                        {
                            IsReverse = true;
                        }
                        else if (WayPointIndex == 0)
                        {
                            IsReverse = false;
                        }
                    }
                    break;
            }
            return true;
        }
    }
}
