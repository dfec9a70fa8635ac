/*
 * Shared base for objects that move across the tile map. ReserveNextIndexToMove validates a target
 * index, MoveProcess turns the object and adjusts move timing, and the object is then parented to
 * the new tile. The move-state option round-trips as one string through GetOptions and SetOptions.
 * Trigger contacts with live dynamic objects within jump reach become OnCollision messages.
 */
using System;
using System.Collections.Generic;

using Data;
using DataClass;

using UnityEngine;

namespace RB
{
    public abstract class DynamicObject : RabbitObject
    {
        protected DynamicObject()
        {
        }

        /// <summary>
        /// Positions in the options array. Max is the length SetOptions accepts, so adding a value
        /// here changes that length.
        /// </summary>
        public enum Option
        {
            MoveState = 0,
            Max,
        };

        public override void Init()
        {
            SetScale(Vector3.one);

            GameObject.SetActive(true);

            InitDialog();

            AddFlag(StateFlag.CanPush);
        }

        public override String[] GetOptions()
        {
            return new[]
			{
				CurrentMoveState.ToString ()
			};
        }

        protected override void SetOptions(String[] options)
        {
            if (options == null)
            {
                return;
            }

            // An array of any other length is ignored and CurrentMoveState stays as it was.
            // Enum.Parse throws if the string is not a MoveState name.
            if (options.Length == (int)Option.Max)
            {
                CurrentMoveState = (MoveState) Enum.Parse(typeof (MoveState), options[(int)Option.MoveState]);
            }
        }

        public override void SetTransparent(Boolean enable)
        {
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "GameReady":
                    // 맵 초기화 과정에서 Player 를 설치하기 때문에 GameReady 에서 월드 위치를 초기화 해 줌
                    SetDefaultPosition();
                    break;
            }
        }

        public override void SetIndex(Int32 index)
        {
            // CurrentIndex is assigned first because the height lookup on the next line reads it.
            CurrentIndex = index;
            CurrentHeight = RabbitObjectMgr.MapProperty.GetHeight(CurrentIndex);
        }

        public virtual void SetScale(Vector3 scale)
        {
            Transform.localScale = scale;
        }

        protected override void DieSub()
        {
            // Non-player objects stop listening to the player object; a dying player instead
            // notifies the scene. Collision is stopped after all unregistering.
            RabbitObjectMgr.DeadObject(this);

            if (Mediator.RabbitScene)
            {
                Mediator.RabbitScene.DynamicObjects.Remove(this);
            }

            if (HasFlag(StateFlag.Player))
            {
                if (Mediator.RabbitScene)
                {
                    Mediator.RabbitScene.PlayerDead();
                }
            }
            else
            {
                if (Mediator.Player)
                {
                    Mediator.Player.PlayerObject.RemoveListener(this);
                }
            }

            StopComponent("Collision");
        }

        public override void ResetCurrentSpeed()
        {
            CurrentSpeed = Status.Speed;
        }

        public override Vector3 GetTargetPosition()
        {
            // Aims one unit above the target tile, e.g. a tile at y 2 gives y 3.
            Vector3 position = TargetTile.Transform.position;
            position.y += 1f;
            return position;
        }

        // Get floor changed.
        public override void FloorCheck(Int32 index)
        {
            // Only walking objects track floor changes, and a forced move always counts as one.
            if (!HasFlag(StateFlag.Walking))
            {
                return;
            }

            if (HasFlag(StateFlag.ForceMoving))
            {
                FloorChanged = true;
            }
            else
            {
                var dif = RabbitObjectMgr.MapProperty.CalcHeightAbs(index, CurrentIndex);

                // Any non-zero difference counts as a change: if CalcHeightAbs returns 1,
                // FloorChanged is true, and 0 gives false.
                FloorChanged = !(0 == dif);
            }
        }

        public override Vector3 MoveProcess(Int32 index)
        {
            // Direction is measured from the current TargetTile rather than CurrentIndex. The
            // returned vector is taken before MoveToIndex runs.
            DirectionType direction = RabbitObjectMgr.MapProperty.CalcNearDirection(TargetTile.CurrentIndex, index);

            SetSpinDirection(direction);
            var result = MapProperty.GetVectorByDirection(direction);

            OnDirectionChanged();

            MoveToIndex(index);

            return result;
        }

        protected virtual void OnDirectionChanged()
        {
            if (!HasFlag(StateFlag.Player) && !HasFlag(StateFlag.ForceMoving))
            {
                // Speed Ratio for gazelle move.
                if (CurrentDirection == DirectionType.None || LastDirection == CurrentDirection)
                {
                    SetMoveTimeRatio(0.95f, 0.05f);
                }
                else
                {
                    SetMoveTimeRatio(0.95f, 0.15f);
                }
            }
        }

        // 이동할 수 있는 인덱스인지 확인 후 이동 시작
        public override Boolean ReserveNextIndexToMove(Int32 index)
        {
            // On a blocked index, a movable object still turns toward it when that is a new
            // direction and retries moving, but the method returns false.
            if (!CanMoveToIndex(index))
            {
                if (CanMove())
                {
                    var direction = RabbitObjectMgr.MapProperty.CalcNearDirection(CurrentIndex, index);

                    if (direction != DirectionType.None && direction != CurrentDirection)
                    {
                        RabbitObjectMgr.MapProperty.CalcNearDirection(CurrentIndex, index);

                        SetSpinDirection(direction);
                        TryMove();
                    }
                }

                return false;
            }

            // MoveProcess reads the old TargetTile, so it must run before SetTargetTile. The
            // object is parented to the new tile before TryMove.
            MoveProcess(index);
            SetTargetTile(TileMgr.GetTile(index));

            Transform.SetParent(TargetTile.Transform);
            TryMove();


            return true;
        }

        private void OnTriggerEnter(Collider other)
        {
            var obj = other.gameObject.GetComponent<RabbitObject>();

            if (obj != null && obj.GetObjectType() == RabbitObjectType.Dynamic)
            {
                if (obj.HasFlag(StateFlag.Dead))
                {
                    return;
                }

                var jumpHeight = obj.GetJumpHeight();
                var targetCurHeight = obj.GetCurrentHeight();

                // The other object must be able to jump the height gap. With jump height 1,
                // heights 3 and 2 collide, but heights 3 and 1 do not.
                if (jumpHeight < (targetCurHeight - CurrentHeight).FastAbs())
                {
                    return;
                }

                DispatchMessage("OnCollision", obj);
            }
        }

        /// <summary>
        /// Raises the collision stay event.
        /// 너무 가까워 지만 Collider 가 사라짐.
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnCollisionStay(Collision other)
        {
            // Applies only while a dead player stays in contact: each live StaticObject touching
            // it has its box collider disabled.
            if (HasFlag(StateFlag.Player))
            {
                if (HasFlag(StateFlag.Dead))
                {
                    var statObj = other.gameObject.GetComponent<StaticObject>();

                    if (statObj != null && !statObj.HasFlag(StateFlag.Dead))
                    {
                        statObj.BoxCollider.enabled = false;
                    }
                }
            }
        }
    }
}
