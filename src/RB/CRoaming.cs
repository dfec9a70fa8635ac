/*
 * Roaming moves the owner along a predefined road of waypoints taken from its map object data.
 * Fire searches a path from the owner to the current waypoint. After a stop or successful search
 * the state becomes NextWay. Once the stay time has passed, the next path step is reserved. With
 * no steps left, NextWayPoint advances according to the road's replay type. When a Once road ends,
 * or fewer than two valid waypoints remain, the Roaming flag is cleared, home becomes the current
 * target tile, and Patrol takes over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DataClass;

namespace RB
{
    public class CRoaming : CBehaviour
    {
        public enum RoamState
        {
            WaitForMove,
            NextWay
        }

        public RoamState RoamingState;
        protected int RoadIndex;
        /// <summary>
        /// This is the same array reference as the owner's MapObjectData.RoamRoads, so waypoint
        /// removals in NextWayPoint show there too.
        /// </summary>
        protected RoamRoad[] RoamRoads;
        public int WayPointIndex;     // OnStop으로 판단한 현재 위치

        /// <summary>
        /// Direction for Reverse roads: true while walking back toward waypoint 0.
        /// </summary>
        public bool IsReverse;
        /// <summary>
        /// Set to the stay time of the waypoint just reached. The owner waits that long before the
        /// first step toward the next one, and the value is zeroed afterwards, so the remaining
        /// steps have no delay.
        /// </summary>
        public float StayTime;
        public float ElapsedTime;

        public CRoaming() { }

        protected override void InitSub()
        {
            RoamRoads = Owner.MapObjectData.RoamRoads;
        }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        if (RoamingState == RoamState.WaitForMove)
                        {
                            if (Owner.HasFlag(StateFlag.ForceMoving))
                            {
                                // Forced movement leaves the state in WaitForMove, so roaming does
                                // not advance.
                                return;
                            }
                            RoamingState = RoamState.NextWay;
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

                            // Roaming only moves on when the owner can move; otherwise it waits
                            // for a later message.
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
                if (StayTime <= ElapsedTime)
                {
                    ElapsedTime = 0;
                    StayTime = 0;

                    // Set before reserving, so the next OnStop moves the state back to NextWay.
                    RoamingState = RoamState.WaitForMove;
                    int nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                    if (nextIndex != -1)
                    {
                        if (Owner.ReserveNextIndexToMove(nextIndex))
                        {
                            MoveComponent.Pathfinder.PopNextWay();
                        }
                        else
                        {
                            // A blocked step triggers a new search to the same waypoint.
                            Fire(null);
                        }
                    }
                    else
                    {
                        // The path is used up, so the owner has reached the waypoint and the road
                        // advances.
                        TryNextWay();
                    }
                }
            }
        }

        public override bool Fire(RabbitObject obj)
        {
            MoveComponent.Pathfinder.Reset();
            // The search state is set to Failed right after the reset, before the new search is
            // started.
            MoveComponent.Pathfinder.PathfindingState = CPathfinder.AStarState.Failed;

            // RoadIndex and WayPointIndex must be in range for the roads. Fire always returns
            // true.
            RoamRoad road = RoamRoads[RoadIndex];

            MoveComponent.Pathfinder.StartIndex = Owner.GetIndex();
            MoveComponent.Pathfinder.EndIndex = road.WayPoints[WayPointIndex].Index;
            MoveComponent.Pathfinder.Pathfinding();
            return true;
        }

        protected virtual void TryNextWay()
        {
            if (NextWayPoint())
            {
                Fire(null);
            }
            else
            {
                // Home moves to where roaming ended, so Patrol centres there.
                Controller.HomeTile = Owner.GetTargetTile();
                Owner.RemoveFlag(StateFlag.Roaming);
                Controller.FireComponent("Patrol");
            }
        }

        /// <summary>
        /// Returns true with WayPointIndex on the next valid waypoint. Loop wraps, for example 3 to
        /// 0 with four waypoints. Once stays on the last waypoint and returns false. Reverse turns
        /// back at either end, for example 0,1,2,3,2,1,0 with four waypoints.
        /// </summary>
        protected virtual bool NextWayPoint()
        {
            StayTime = RoamRoads[RoadIndex].WayPoints[WayPointIndex].StayTime;

            bool isBackward = false;
            do
            {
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
                            // The direction is recorded before the end-check flips IsReverse, so
                            // the removal step below knows which way this step went.
                            isBackward = IsReverse;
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

                int index = RoamRoads[RoadIndex].WayPoints[WayPointIndex].Index;
                // A waypoint whose tile is gone is removed from the road for good. After a forward
                // step the index is stepped back, as the waypoints after it move down one place;
                // after a backward step the next one is still just below it. The loop then tries
                // the following waypoint.
                if (TileMgr.IsValidTile(index) == -1)
                {
                    var list = new LinkedList<WayPoint>();
                    for (int i = 0; i < RoamRoads[RoadIndex].WayPoints.Length; i++)
                    {
                        if (i == WayPointIndex)
                        {
                            continue;
                        }
                        list.AddLast(RoamRoads[RoadIndex].WayPoints[i]);
                    }
                    RoamRoads[RoadIndex].WayPoints = list.ToArray();
                    // For example, with waypoints A,B,C,D and a forward step from 0 to 1 onto an
                    // invalid B, the road becomes A,C,D and the index drops to 0. The next pass
                    // steps to 1, which is C.
                    if (!isBackward)
                    {
                        WayPointIndex--;
                    }
                    if (list.Count < 2)
                    {
                        return false;
                    }
                }
                else
                {
                    break;
                }
            } while (true);

            return true;
        }
    }
}
