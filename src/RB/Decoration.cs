/*
 * Scenery whose behaviour comes from three inspector switches: pass-through, rideable and
 * sight-blocking. Its saved options hold only the prefab name. GetResourceName reads that name
 * back so the map loader can pick the prefab path for a decoration.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace RB
{
    public class Decoration : RideableObject
    {
        public enum Option
        {
            ResourceName,
            Max,
        }

        public bool IsPassThrouth;
        public bool IsRideable;
        public bool IsSightBlock;

        public override void OnInitFinished()
        {
            if (IsPassThrouth)
            {
                AddFlag(StateFlag.PassThrough);
            }

            if (IsRideable)
            {
                // Only rideable decorations run the base RideableObject initialisation.
                base.OnInitFinished();
            }

            if (IsSightBlock)
            {
                AddFlag(StateFlag.SightBlock);
            }
        }

        public static string GetResourceName(string[] options)
        {
            // Null or empty options return an empty string, so the loader ends up with the bare
            // static path.
            if (options != null && 0 < options.Length)
            {
                return options[(int)Option.ResourceName];
            }

            return string.Empty;
        }

        public override string[] GetOptions()
        {
            var list = new List<string>();
            // Unity appends (Clone) to the names of instantiated objects. Removing it gives the
            // prefab name to store.
            list.Add(GameObject.name.Replace("(Clone)", string.Empty));
            return list.ToArray();
        }
    }
}
