/*
 * Patrol moves the owner around a centre index, which is home or the spot where Return last
 * failed. Each time it picks a random reachable tile among the centre and its four neighbours and
 * searches a path there. After a stop or a finished search it waits 1 to 2 seconds and then
 * reserves the next path step. When the path runs out or a step can't be reserved, it fires itself
 * again. On each stop it first tries switching to Trace on the last target. Without an object, if
 * the owner is more than one tile from home, it hands over to Return.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RB
{
    public class CPatrol : CBehaviour
    {
        public enum PatrolStateType
        {
            WaitForMove,
            NextWay
        }

        /// <summary>
        /// WaitForMove while a step or search is under way; NextWay while counting down NextTime
        /// before the next step.
        /// </summary>
        public PatrolStateType PatrolState;
        public float NextTime;
        public float ElapsedTime;

        public int PatrolIndex; // patrol around index
        private readonly List<int> _patrolIndices = new List<int>(4);

        public CPatrol() { }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnStop":
                    {
                        // Trace takes priority on every stop; the patrol continues only if the
                        // switch is refused.
                        if (Controller.FireComponent("Trace", Controller.LastTraceTarget) == false)
                        {
                            if (PatrolState == PatrolStateType.WaitForMove)
                            {
                                PatrolNext();
                            }
                        }
                    }
                    break;

                case "OnSearchFinish":
                    {
                        if (PatrolState == PatrolStateType.WaitForMove)
                        {
                            PatrolNext();
                        }
                    }
                    break;
            }
        }

        public override void ManagedUpdate()
        {
            if (PatrolState == PatrolStateType.NextWay)
            {
                ElapsedTime += TimeMgr.GetTimeDelta();
                if (ElapsedTime < NextTime)
                {
                    return;
                }
                ElapsedTime = 0;

                // The state is set before reserving, so after a successful reservation the next
                // OnStop restarts the countdown.
                PatrolState = PatrolStateType.WaitForMove;
                int nextIndex = MoveComponent.Pathfinder.PeekNextWay();
                if (nextIndex != -1 && Owner.ReserveNextIndexToMove(nextIndex))
                {
                    MoveComponent.Pathfinder.PopNextWay();
                    return;
                }
                // No step left or the step is blocked: choose a new target. With a null object
                // this may also hand over to Return.
                Fire(null);
            }
        }

        private void PatrolNext()
        {
            // Random wait before the next step; the elapsed time restarts from zero.
            NextTime = BRIVETIXUtil.RandomRange(1, 2);
            ElapsedTime = 0;
            PatrolState = PatrolStateType.NextWay;
        }

        public override bool Fire(RabbitObject obj)
        {
            // A search in progress is not interrupted.
            if (MoveComponent.Pathfinder.PathfindingState == CPathfinder.AStarState.Finding)
            {
                return false;
            }

            // A null object means an ordinary patrol around home. A non-null object comes from
            // Return after a failed search, which passes the owner.
            if (obj == null)
            {
                // set home index
                PatrolIndex = Controller.GetHomeIndex();
                int dist = RabbitObjectMgr.MapProperty.DistanceIgnoreFloor(Controller.HomeTile.GetIndex(), Owner.GetIndex());
                // For example, a home distance of 2 fires Return and refuses to patrol. A distance
                // of 0 or 1 patrols, which matches Return handing back to Patrol below 2.
                if (1 < dist)
                {
                    Controller.FireComponent("Return", null);
                    return false;
                }
            }
            else
            {
                var component = Controller.GetComponent<CReturn>("Return");
                int returnFailedIndex = component.ReturnFailedIndex;
                // With no failure point recorded, patrol centres on home.
                if (returnFailedIndex == -1)
                {
                    returnFailedIndex = Controller.GetHomeIndex();
                }
                PatrolIndex = returnFailedIndex;
            }

            // A roaming owner hands control to Roaming, and Patrol declines.
            if (Controller.TryRoaming(obj) == true)
            {
                return false;
            }

            MoveComponent.Pathfinder.Reset();
            MoveComponent.Pathfinder.StartIndex = Owner.GetIndex();
            MoveComponent.Pathfinder.EndIndex = GetPatrolIndex();
            // -1 comes only when no candidate was found and the owner already stands on the
            // centre.
            if (MoveComponent.Pathfinder.EndIndex == -1)
            {
                return false;
            }
            // The question emote shows when Patrol takes over from Trace.
            if (Controller.CurrentComponentKey == "Trace")
            {
                Owner.GetDialog().Dialog(Emotion.Question, true, 1.5f);
            }

            MoveComponent.Pathfinder.Pathfinding();
            return true;
        }

        /// <summary>
        /// Invalid indices and the owner's own tile are skipped, so the patrol never targets the
        /// place it is standing.
        /// </summary>
        private void AddPatrolIndex(int index)
        {
            if (index == -1)
            {
                return;
            }
            if (index == Owner.GetIndex())
            {
                return;
            }
            _patrolIndices.Add(index);
        }

        /// <summary>
        /// When the owner can't move straight to the neighbour, SeekTile searches in that direction
        /// within the owner's jump height. Its result may still be -1, which AddPatrolIndex drops.
        /// </summary>
        private int GetPatrolIndex(int directedIndex, DirectionType dir)
        {
            if (directedIndex == -1)
            {
                return -1;
            }
            if (MoveTester.TestMoveTo(Owner, Owner.GetIndex(), directedIndex, dir) == false)
            {
                directedIndex = MoveTester.SeekTile(Owner, Owner.GetIndex(), directedIndex, dir, Owner.GetJumpHeight(), true);
            }
            return directedIndex;
        }

        /// <summary>
        /// Up to five candidates: the centre and one tile forward, back, left and right of it, each
        /// adjusted for reachability.
        /// </summary>
        private int GetPatrolIndex()
        {
            _patrolIndices.Clear();
            AddPatrolIndex(PatrolIndex);
            AddPatrolIndex(GetPatrolIndex(RabbitObjectMgr.MapProperty.GetForward(PatrolIndex), DirectionType.Forward));
            AddPatrolIndex(GetPatrolIndex(RabbitObjectMgr.MapProperty.GetBack(PatrolIndex), DirectionType.Back));
            AddPatrolIndex(GetPatrolIndex(RabbitObjectMgr.MapProperty.GetLeft(PatrolIndex), DirectionType.Left));
            AddPatrolIndex(GetPatrolIndex(RabbitObjectMgr.MapProperty.GetRight(PatrolIndex), DirectionType.Right));


            if (_patrolIndices.Count == 0)
            {
                if (PatrolIndex == Owner.GetIndex())
                {
                    return -1;
                }
                return PatrolIndex;
            }

            // UnityEngine's integer Random.Range excludes the upper bound, so each candidate is
            // equally likely. For example, with 3 candidates it returns 0, 1 or 2.
            int index = Random.Range(0, _patrolIndices.Count);
            return _patrolIndices[index];
        }
    }
}
