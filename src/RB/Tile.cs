/*
 * Tracks which objects occupy or are headed for a grid tile and decides whether another object may
 * enter it. Objects that reserved the tile sit in Reservers; an "OnArrive" message moves one into
 * the inherited listener list and "OnLeave" takes it out again. CanPlaceTo checks both lists, and
 * while checking it may push an occupant aside. When the tile dies it breaks its occupants and
 * reports to TileMgr; exploding the tile can also explode everything placed on it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Linq;
using DG.Tweening;

namespace RB
{
    public class Tile : RabbitObject
    {
        /// <summary>
        /// Objects that reserved this tile but have not arrived yet. The capacity of 2 only sets
        /// the starting size; the list grows as needed.
        /// </summary>
        public List<RabbitObject> Reservers = new List<RabbitObject>(2);

        public Tile()
        {
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    // Messages about the tile itself are ignored, so it never becomes its own
                    // listener.
                    if (obj == this) return;

                    RemoveReserver(obj);
                    AddListener(obj);
                    break;
                case "OnLeave":
                    if (obj == this) return;
                    RemoveListener(obj);
                    // The leaving object is reparented under the tile's own parent transform.
                    obj.Transform.SetParent(Transform.parent);
                    break;
            }
        }

        public override void SetDefaultPosition()
        {
            // CurrentCoordinate is read back from the transform after positioning, so it matches
            // the position actually applied.
            SetPosition(TileMgr.GetTilePositionByIndex(CurrentIndex, false));
            CurrentCoordinate = Transform.position;
        }

        public override void MoveToIndex(int index)
        {
            // The tile is removed under its old index before SetIndex changes CurrentIndex;
            // reversing these would remove the entry at the new index.
            TileMgr.RemoveTile(CurrentIndex);
            SetIndex(index);
            TileMgr.AddTile(index, this);
        }

        public override void SetIndex(int index)
        {
            base.SetIndex(index);

            if (Reservers != null)
            {
                for (int i = 0; i < Reservers.Count; i++)
                {
                    // Reservers take the same index so they stay in step with the moved tile.
                    Reservers[i].SetIndex(index);
                }
            }
        }

        /// <summary>
        /// Follows the TargetTile chain until it reaches a moving object, and returns null once it
        /// reaches a tile that targets itself.
        /// </summary>
        public override RabbitObject GetMovingObject()
        {
            if (IsMoveState(MoveState.Moving))
                return this;

            if (TargetTile == this)
                return null;

            return TargetTile.GetMovingObject();
        }

        public void InitArrive()
        {
            if (0 < Reservers.Count)
            {
                // Iterates over a copy because OnMessageSub removes each arriving item from
                // Reservers.
                foreach (var item in Reservers.ToArray())
                {
                    if (!item.IsActive()) continue;
                    if (item.HasFlag(StateFlag.Dead)) continue;
                    if (item.HasFlag(StateFlag.CheckIgnore)) continue;
                    OnMessageSub("OnArrive", item);
                }


                // Runs only when there were reservers. Because j starts at i, each pair is
                // notified once, with the later listener hearing about the earlier one: with
                // listeners A, B and C, B and C get "OnArrive" for A, and C gets it for B.
                for (int i = 0; i < Listeners.Count; i++)
                {
                    var item = Listeners[i];
                    if (!item.IsActive()) continue;
                    if (item.HasFlag(StateFlag.Dead)) continue;
                    if (item.HasFlag(StateFlag.CheckIgnore)) continue;
                    for (int j = i; j < Listeners.Count; j++)
                    {
                        var other = Listeners[j];
                        if (item == other) continue;
                        if (!other.IsActive()) continue;
                        if (other.HasFlag(StateFlag.Dead)) continue;
                        if (other.HasFlag(StateFlag.CheckIgnore)) continue;
                        other.DispatchMessage("OnArrive", item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false here; subclasses can override it.
        /// </summary>
        public virtual bool CanIgnore(RabbitObject obj, DirectionType toDir)
        {
            return false;
        }

        /// <summary>
        /// Entry is refused while this tile or its last target tile is moving; otherwise both the
        /// reserver and listener lists must allow it.
        /// </summary>
        public virtual bool CanPlaceTo(RabbitObject obj, DirectionType toDir)
        {
            if (IsMoveState(MoveState.Moving))
            {
                return false;
            }

            if (LastTargetTile && LastTargetTile.IsMoveState(MoveState.Moving))
            {
                return false;
            }

            if (Reservers != null && !CanPlaceTo(Reservers, obj, toDir)) return false;
            if (Listeners != null && !CanPlaceTo(Listeners, obj, toDir)) return false;
            return true;
        }

        /// <summary>
        /// Skips the entering object itself, inactive entries and CheckIgnore entries. A Dynamic
        /// occupant blocks any non-Dynamic object; any other occupant blocks unless it is
        /// pass-through, breakable by obj, or pushable. CanPush moves occupants during the check,
        /// so an earlier entry may already be pushed when a later one refuses.
        /// </summary>
        protected bool CanPlaceTo(List<RabbitObject> checkLists, RabbitObject obj, DirectionType toDir)
        {
            for (int i = 0; i < checkLists.Count; i++)
            {
                if (checkLists[i] == obj) continue;
                if (!checkLists[i].IsActive()) continue;
                if (checkLists[i].HasFlag(StateFlag.CheckIgnore)) continue;
                if (checkLists[i].GetObjectType() == RabbitObjectType.Dynamic && obj.GetObjectType() != RabbitObjectType.Dynamic)
                    return false;

                if (!checkLists[i].HasFlag(StateFlag.PassThrough) && !checkLists[i].CanBreakBy(obj) && !CanPush(checkLists[i], obj, toDir))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Only Player objects push. The pushed object moves at 1.2 times the pusher's speed, so
        /// speed 5 gives 6, and it copies the pusher's move and stop time ratios.
        /// </summary>
        public bool CanPush(RabbitObject listener, RabbitObject obj, DirectionType toDir)
        {
            if (listener.CanPushBy(obj))
            {
                if (!obj.HasFlag(StateFlag.Player)) return false;

                if (!listener.CanForceMove(toDir))
                    return false;

                listener.SetCurrentSpeed(obj.GetCurrentSpeed() * 1.2f);
                listener.SetMoveTimeRatio(obj.GetMoveTimeRatio(), obj.GetStopTimeRatio());
                listener.ForceMove(obj, toDir);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the same movement checks as CanPlaceTo but does not look at occupants.
        /// </summary>
        public bool CanLeave()
        {
            if (IsMoveState(MoveState.Moving))
                return false;

            if (LastTargetTile && LastTargetTile.IsMoveState(MoveState.Moving))
                return false;

            return true;
        }

        protected override void DieSub()
        {
            if (Listeners != null)
            {
                // Walks backwards so entries that Break removes do not shift the items still to be
                // visited.
                for (int i = Listeners.Count - 1; 0 <= i; i--)
                {
                    if (Listeners[i].HasFlag(StateFlag.CheckIgnore)) continue;
                    Listeners[i].Break(this);
                }
            }

            if (Reservers != null)
            {
                for (int i = Reservers.Count - 1; 0 <= i; i--)
                {
                    if (Reservers[i].HasFlag(StateFlag.CheckIgnore)) continue;
                    Reservers[i].Break(this);
                }
            }

            // TileMgr is told only after every occupant has been broken.
            TileMgr.DeadTile(this);
        }

        public override void Explode(Vector3 pos)
        {
            // An ExplodeIgnore tile survives and only explodes what is placed on it.
            if (HasFlag(StateFlag.ExplodeIgnore))
                ExplodeSub(pos);
            else
            {
                // The Exploding flag stops a second explosion from running the death sequence
                // again.
                if (HasFlag(StateFlag.Exploding)) return;

                AddFlag(StateFlag.Exploding);
                Die();
                
                if (HasFlag(StateFlag.CanBurnOut))
                {
                    ReserveSleep();
                }
                else
                {
                    // The tile is thrown with force 700 from pos, and its occupants explode after
                    // a 5-second sleep.
                    AddExplosionForce(pos, 700f);
                    
                    SmartSleep(5f, ()=> {
                        ExplodeSub(pos);
                    });
                }
            }
        }

        public override void ExplodeSub(Vector3 pos)
        {
            ExplodePlacedObject(pos);
        }

        public void ExplodePlacedObject(Vector3 pos)
        {
            if (Listeners != null)
            {
                RabbitObject lastObj = null;
                // Each Explode is expected to take the head item out of the list; if the same
                // object is still first, the loop stops instead of spinning forever.
                while(0 < Listeners.Count)
                {
                    if (lastObj == Listeners[0])
                        break;

                    lastObj = Listeners[0];
                    Listeners[0].Explode(pos);
                }
            }

            if (Reservers != null)
            {
                RabbitObject lastObj = null;
                while (0 < Reservers.Count)
                {
                    if (lastObj == Reservers[0])
                        break;

                    lastObj = Reservers[0];
                    Reservers[0].Explode(pos);
                }
            }
        }

        public bool IsPlaced
        {
            // True when anything has arrived on the tile or reserved it.
            get { return 0 < Listeners.Count || 0 < Reservers.Count; }
            
        }

        /// <summary>
        /// Duplicates are not checked; RemoveReserver takes out only one occurrence per call.
        /// </summary>
        public void AddReserver(RabbitObject obj)
        {
            Reservers.Add(obj);
        }

        public void RemoveReserver(RabbitObject obj)
        {
            if (Reservers.Contains(obj))
            {
                Reservers.Remove(obj);
            }
        }
    }
}
