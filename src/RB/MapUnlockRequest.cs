/*
 * Request named "map_unlock" carrying the account id and the id of the map to unlock.
 */
using Common;
using UnityEngine;

namespace RB
{
    [ClassSerialize]
    public class MapUnlockRequest : BasePacket.BaseRequest
    {
        public MapUnlockRequest()
        {
            Name = "map_unlock";
        }

        public string Uuid { get; set; }     // account id
        public int MapId { get; set; }      // map id
    }
}
