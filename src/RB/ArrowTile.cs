/*
 * Forces objects that land on an arrow tile to move, according to the arrow's way type and its
 * facing. SetOptions restores the way type from saved options and then always takes the facing
 * from the object's rotation. GetOptions writes back only the way type, so the facing is never
 * stored and is rebuilt from rotation on every load. OnMessageSub reacts only to OnArrive, and
 * only for arriving objects that are not tiles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RB
{
    public sealed class ArrowTile : StaticObject
    {
        public enum ArrowWayType
        {
            OneWay,
            TwoWay,
            Cross,
        }

        /// <summary>
        /// Indices into the saved options array. Max also serves as the required array length, so
        /// exactly one entry is expected.
        /// </summary>
        public enum Option
        {
            WayType,
            Max,
        }

        public ArrowTile.ArrowWayType WayType;
        public DirectionType DirectionType;

        public override string[] GetOptions()
        {
            var list = new List<string>();

            list.Add(WayType.ToString());

            return list.ToArray();
        }

        protected override void SetOptions(string[] options)
        {
            // An array of any other length leaves WayType as it was, but DirectionType is still
            // recomputed below.
            if (options != null && options.Length == (int)Option.Max)
            {
                WayType = (ArrowTile.ArrowWayType)System.Enum.Parse(typeof(ArrowTile.ArrowWayType), options[(int)Option.WayType]);
            }
            DirectionType = GetDirectionByRotate();
        }

        /// <summary>
        /// Acts only when the arrow lies on the lhs/rhs axis. An object arriving along that axis
        /// keeps going. One arriving along the other axis is sent back the way it came. Example
        /// with lhs Forward and rhs Back on a Forward arrow: last direction Back moves Back, and
        /// last direction Left moves in the reverse of Left.
        /// </summary>
        private void MoveToDirection(DirectionType lhs, DirectionType rhs, RabbitObject obj)
        {
            var lastDirection = obj.GetLastDirection();
            if (DirectionType == lhs || DirectionType == rhs)
            {
                if (lastDirection == lhs || lastDirection == rhs)
                {
                    obj.ForceMove(this, lastDirection);
                }
                else
                {
                    obj.ForceMove(this, TileMgr.GetReverseDirection(lastDirection));
                }
            }
        }

        public override void OnMessageSub(string message, RabbitObject obj)
        {
            switch (message)
            {
                case "OnArrive":
                    if (obj.GetObjectType() != RabbitObjectType.Tile)
                    {
                        switch (WayType)
                        {
                            case ArrowTile.ArrowWayType.OneWay:
                                obj.ForceMove(this, DirectionType);
                                break;
                            case ArrowTile.ArrowWayType.TwoWay:
                                // Each call checks a different axis, so for an arrow facing one of
                                // these four directions at most one call moves the object.
                                MoveToDirection(DirectionType.Forward, DirectionType.Back, obj);
                                MoveToDirection(DirectionType.Left, DirectionType.Right, obj);
                                break;
                            case ArrowTile.ArrowWayType.Cross:
                                // A cross arrow keeps the object going in the direction it arrived
                                // from.
                                obj.ForceMove(this, obj.GetLastDirection());
                                break;
                        }
                    }
                    break;
            }
        }
    }
}
