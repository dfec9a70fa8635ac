/*
 * Runs a door that can be broken, opened or closed through messages. Saved options set its facing,
 * its close delay in seconds and its toggle mode. OnInitFinished turns the door to match the
 * facing, and SetPosition records a closed position and an open one 0.99 units lower. SwitchOn
 * either toggles the door or opens it. SwitchOff starts a timer, after which a non-toggle door
 * closes once nothing is on or reserving its tile. Open and Close swap the pass-through and
 * sight-block flags, slide the door, and report a world change.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RB
{
    public sealed class Door : StaticObject
    {
        public enum Option
        {
            DirectionType,
            Timer,
            IsToggle,
            Max,
        }

        public DirectionType DirectionType;
        public int Timer;
        public bool IsToggle;
        /// <summary>
        /// The current open state, written by Open and Close.
        /// </summary>
        public bool IsOpened;

        /// <summary>
        /// _originPosition is the closed position and _targetPosition the open one. SetPosition
        /// sets both.
        /// </summary>
        private Vector3 _originPosition;
        private Vector3 _targetPosition;
        /// <summary>
        /// Handles to the running slide and delayed-close coroutines, kept so that a new request
        /// can stop the old one.
        /// </summary>
        private Coroutine _doorCoroutine;
        private Coroutine _closeCoroutine;

        public override bool CanBreakBy(RabbitObject target)
        {
            if (target.HasFlag(StateFlag.Player) && target.HasComponent(ComponentState.CanBreakDoor.ToString()))
            {
                return true;
            }

            // A player that can use the door but not break it opens it by sending SwitchOn as a
            // side effect. It is still reported as unable to break the door.
            if (target.HasFlag(StateFlag.Player) && target.HasComponent(ComponentState.CanUseDoor.ToString()))
            {
                DispatchMessage("SwitchOn", target);
                return false;
            }

            if (target.HasFlag(StateFlag.Rushing) && target.HasComponent(ComponentState.CanBreakDoor.ToString()))
            {
                return true;
            }

            return false;
        }

        public override void OnInitFinished()
        {
            // Forward and Back doors are turned 90 degrees about Y, while Left and Right doors
            // keep the identity rotation.
            switch(DirectionType)
            {
                case DirectionType.Forward:
                case DirectionType.Back:
                    Transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
                    break;
                case DirectionType.Left:
                case DirectionType.Right:
                    Transform.rotation = Quaternion.identity;
                    break;
            }
        }

        public override void SetPosition(Vector3 pos)
        {
            base.SetPosition(pos);
            _originPosition = Transform.position;
            _targetPosition = Transform.position;
            // The open position lies 0.99 units lower, so opening sinks the door almost a full
            // unit.
            _targetPosition.y -= 0.99f;
        }

        public override string[] GetOptions()
        {
            var list = new List<string>();

            list.Add(DirectionType.ToString());
            list.Add(Timer.ToString());
            list.Add(IsToggle.ToString());

            return list.ToArray();
        }

        protected override void SetOptions(string[] options)
        {
            // Exactly three entries are needed; any other length keeps the current values. The
            // Parse calls throw on text they cannot read.
            if (options != null && options.Length == (int)Option.Max)
            {
                DirectionType = (DirectionType)System.Enum.Parse(typeof(DirectionType), options[(int)Option.DirectionType]);
                Timer = int.Parse(options[(int)Option.Timer]);
                IsToggle = bool.Parse(options[(int)Option.IsToggle]);
            }
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    // An open door is never broken. The arriving object is recorded as a listener
                    // in either case, so IsBlocked can see it.
                    if (!IsOpened)
                    {
                        if (CanBreakBy(obj))
                        {
                            Break(obj);
                            PlaySound(1);
                            PlayEffect(0, TargetTile.Transform);
                        }
                    }
                    AddListener(obj);
                    break;
                case "OnLeave":
                    RemoveListener(obj);
                    break;
                case "SwitchOn":
                    if (IsToggle)
                    {
                        // A toggle door does not change while anything is on or reserving its
                        // tile.
                        if (IsBlocked())
                        {
                            break;
                        }
                        Toggle();
                    }
                    else
                    {
                        // The switch is held again, so a pending close is called off.
                        if (_closeCoroutine != null)
                        {
                            StopCoroutine(_closeCoroutine);
                        }
                        if (IsOpened)
                        {
                            break;
                        }
                        Open();
                    }
                    break;
                case "SwitchOff":
                    // Only one-shot doors close after SwitchOff; toggle doors ignore it. The timer
                    // starts over from the last SwitchOff.
                    if (!IsToggle)
                    {
                        if (_closeCoroutine != null)
                        {
                            StopCoroutine(_closeCoroutine);
                        }
                        _closeCoroutine = StartCoroutine(CloseByTimer());
                    }
                    break;
            }
        }

        /// <summary>
        /// The door is blocked while its tile has reservers or the door has listeners. Without a
        /// TargetTile it is never blocked.
        /// </summary>
        private bool IsBlocked()
        {
            return TargetTile && (TargetTile.Reservers.Count != 0 || this.Listeners.Count != 0);
        }

        private void Open()
        {
            AddFlag(StateFlag.PassThrough);
            RemoveFlag(StateFlag.SightBlock);
            DoorAnimation(_targetPosition);
            IsOpened = true;
            PlaySound(0);
            Mediator.WorldIndexChanged();
        }

        private void Close()
        {
            RemoveFlag(StateFlag.PassThrough);
            AddFlag(StateFlag.SightBlock);
            DoorAnimation(_originPosition);
            IsOpened = false;
            PlaySound(0);
            Mediator.WorldIndexChanged();
        }

        private void Toggle()
        {
            if (IsOpened)
            {
                Close();
            }
            else
            {
                Open();
            }
        }

        /// <summary>
        /// Waits Timer seconds of game time, counted with TimeMgr deltas, then keeps waiting a
        /// frame at a time while the door is blocked. For example, with Timer 3 and an object
        /// standing in the doorway for 5 s, the door closes on the first frame after the object
        /// leaves.
        /// </summary>
        private IEnumerator CloseByTimer()
        {
            float elapsedTime = 0f;
            while (elapsedTime < Timer)
            {
                elapsedTime += TimeMgr.GetTimeDelta();
                yield return null;
            }

            while (IsBlocked())
            {
                yield return null;
            }

            Close();
        }

        /// <summary>
        /// Any slide already running is stopped first, so two coroutines never move the door at
        /// once.
        /// </summary>
        private void DoorAnimation(Vector3 to)
        {
            if (_doorCoroutine != null)
            {
                StopCoroutine(_doorCoroutine);
            }

            _doorCoroutine = StartCoroutine(DoorAnimationInternal(to));
        }

        /// <summary>
        /// Each frame lerps from the current position with a factor that grows over 0.2 s of game
        /// time. The start point moves each frame, so the motion eases out. Vector3.Lerp clamps the
        /// factor to 1, so the last frame lands exactly on the target.
        /// </summary>
        private IEnumerator DoorAnimationInternal(Vector3 to)
        {
            float elapsedTime = 0f;
            while (elapsedTime < 0.2f)
            {
                elapsedTime += TimeMgr.GetTimeDelta();
                this.Transform.position = Vector3.Lerp(this.Transform.position, to, elapsedTime / 0.2f);
                yield return null;
            }

            _doorCoroutine = null;
        }
    }
}
