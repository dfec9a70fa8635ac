/*
 * Keeps an owner's behaviours by key, tracks which one is active, and forwards every update and
 * message to it. The owner is subscribed to megaphone and index-change world events. On GameReady
 * the controller records the player as the default trace target and the owner's current target
 * tile as home. TryTrace picks Roaming, then Trace, then Patrol. FireComponent switches only when
 * the active behaviour allows it and the candidate's Fire succeeds, and it resets the outgoing
 * behaviour. ManagedUpdate and OnMessage dereference CurrentBehaviour, so SetCurrentComponent or a
 * successful FireComponent must come before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RB
{
    public class CBehaviourController : RabbitComponent
    {
        public Dictionary<string, CBehaviour> Components = new Dictionary<string, CBehaviour>(StringComparer.Ordinal);
        public string CurrentComponentKey;
        public CBehaviour CurrentBehaviour;
        public RabbitObject LastTraceTarget;
        public Tile HomeTile;

        public CBehaviourController() { }

        protected override void InitInternal()
        {
            // Terminate removes these same three subscriptions, in reverse order.
            GameWorld.AddListener("MegaphoneStart", Owner);
            GameWorld.AddListener("MegaphoneEnd", Owner);
            GameWorld.AddListener("IndexChanged", Owner);

            Start();
        }

        public override void Terminate()
        {
            GameWorld.RemoveListener("IndexChanged", Owner);
            GameWorld.RemoveListener("MegaphoneEnd", Owner);
            GameWorld.RemoveListener("MegaphoneStart", Owner);

            base.Terminate();
        }

        public override void ManagedUpdate()
        {
            CurrentBehaviour.ManagedUpdate();
        }

        public override void OnMessage(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "GameReady":
                    {
                        // The player's object, or null when there is no player.
                        DynamicObject player = Mediator.Player ? Mediator.Player.PlayerObject : null;
                        // An owner flagged as the player gets no trace target; every other owner
                        // starts by tracing the player.
                        LastTraceTarget = Owner.HasFlag(StateFlag.Player) ? null : player;
                        // The home tile is read later by GetHomeIndex, which Patrol and Return use
                        // as their centre.
                        HomeTile = Owner.GetTargetTile();
                    }
                    break;

                case "GameStart":
                    {
                        TryTrace(LastTraceTarget);
                    }
                    break;

                case "IndexChanged":
                    {
                        TryTrace(LastTraceTarget);
                    }
                    break;

                case "MegaphoneStart":
                    {
                        // Megaphone events trace the object sent with the message, not
                        // LastTraceTarget.
                        TryTrace(obj);
                    }
                    break;

                case "MegaphoneEnd":
                    {
                        // The current path is cleared before re-evaluating, so the old route is
                        // not reused once the megaphone ends.
                        CurrentBehaviour.MoveComponent.Pathfinder.Reset();
                        TryTrace(obj);
                    }
                    break;
            }

            // Every message, whether handled above or not, then goes to the current behaviour,
            // which may be the one TryTrace has just fired.
            CurrentBehaviour.OnMessage(message, obj);
        }

        // Roaming, Trace, Patrol
        public void TryTrace(RabbitObject target)
        {
            // The do/while(false) block lets each break skip the remaining options. Roaming wins
            // while the owner roams, Trace is tried next, and Patrol is tried only when both fail.
            // Whether Patrol actually fires is not checked.
            do
            {
                if (TryRoaming(target))
                {
                    break;
                }
                if (FireComponent("Trace", target))
                {
                    break;
                }
                FireComponent("Patrol", null);
            } while (false);
        }

        /// <summary>
        /// A noisy target overrides roaming: false is returned so the caller goes on to Trace.
        /// Otherwise, while the owner carries the Roaming flag this returns true, and Roaming is
        /// fired only if it is not already current.
        /// </summary>
        public bool TryRoaming(RabbitObject target)
        {
            if (target != null)
            {
                if (target.HasFlag(StateFlag.Noisy))
                {
                    return false;
                }
            }
            if (Owner.HasFlag(StateFlag.Roaming))
            {
                if (CurrentComponentKey != "Roaming")
                {
                    FireComponent("Roaming", null);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both range and line of sight must pass. For example, with Sight 3 a tile at distance 4
        /// fails at once. A closer tile still fails if BlockedPosition reports any blocking
        /// position other than InvalidPosition.
        /// </summary>
        public bool SightCheck(int index)
        {
            int distance = RabbitObjectMgr.MapProperty.Distance(Owner.GetIndex(), index);
            if (Owner.Status.Sight < distance)
            {
                return false;
            }

            if (RabbitObjectMgr.MapProperty.BlockedPosition(Owner.GetIndex(), index, false, false) != DataClass.MapProperty.InvalidPosition)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// If the home tile carries the Dead flag, home moves to a random nearby index, or to the
        /// owner's last target tile when that index is invalid. The replacement is stored, so later
        /// calls keep it.
        /// </summary>
        public int GetHomeIndex()
        {
            if (HomeTile.HasFlag(StateFlag.Dead))
            {
                int index = RabbitObjectMgr.MapProperty.GetRandomNearIndex(HomeTile.GetIndex());
                if (TileMgr.IsValidTile(index) == -1)
                {
                    HomeTile = Owner.GetLastTargetTile();
                }
                else
                {
                    HomeTile = TileMgr.GetTile(index);
                }
            }
            return HomeTile.GetIndex();
        }

        /// <summary>
        /// Duplicate keys are ignored, so the first component registered under a key stays. The
        /// owner is set before Init so that InitInternal can reach it.
        /// </summary>
        public void AddComponent(string componentKey, CBehaviour component)
        {
            if (Components.ContainsKey(componentKey))
            {
                return;
            }
            component.SetOwner(Owner);
            component.Init(componentKey);
            Components.Add(componentKey, component);
        }

        public bool HasComponent(string componentKey)
        {
            return Components.ContainsKey(componentKey);
        }

        public CBehaviour GetComponent(string componentKey)
        {
            if (!Components.ContainsKey(componentKey))
            {
                return null;
            }
            return Components[componentKey];
        }

        public T GetComponent<T>(string componentKey)
            where T : CBehaviour
        {
            if (!Components.ContainsKey(componentKey))
            {
                return null;
            }
            // The "as" cast gives null when the stored behaviour is not a T, the same result as a
            // missing key.
            return Components[componentKey] as T;
        }

        public void SetCurrentComponent(string componentKey)
        {
            // An unknown key leaves CurrentBehaviour null.
            CurrentBehaviour = GetComponent(componentKey);
            if (CurrentBehaviour == null)
            {
            }
        }

        /// <summary>
        /// The candidate replaces the current behaviour only when its own Fire returns true. If the
        /// current behaviour refuses to change, the candidate is not even asked. An unknown key
        /// returns false.
        /// </summary>
        public bool FireComponent(string componentKey, RabbitObject obj = null)
        {
            if (CurrentBehaviour.CanChangeState() == false)
            {
                return false;
            }
            CBehaviour component = GetComponent(componentKey);
            if (component != null && component.Fire(obj))
            {
                CurrentBehaviour.Reset();
                CurrentBehaviour = component;
                CurrentComponentKey = componentKey;
                return true;
            }
            return false;
        }
    }
}
