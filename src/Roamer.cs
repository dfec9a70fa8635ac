/*
 * Marks an object as roaming when its map data has at least one roam road that is not a switch
 * road.
 */
using UnityEngine;

public class Roamer : MonoBehaviour
{
    public int CurrentRoadIndex;

    public RabbitObject Owner;

    /// <summary>
    /// Runs only while Owner is unset and takes the RabbitObject from the same GameObject. The flag
    /// is added once for each non-switch road, which leaves it set.
    /// </summary>
    public void SetOwner()
    {
        if (Owner == null)
        {
            Owner = gameObject.GetComponent<RabbitObject>();
            if (Owner != null)
            {
                var currentMapObjectData = Owner.MapObjectData;

                if (currentMapObjectData.HasRoamRoads())
                {
                    for (var i = 0; i < currentMapObjectData.RoamRoads.Length; ++i)
                    {
                        if (currentMapObjectData.RoamRoads[i].IsSwitch == false)
                        {
                            Owner.AddFlag(StateFlag.Roaming);
                        }
                    }
                }
            }
            else
            {

            }
        }
    }
}
