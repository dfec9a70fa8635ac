/*
 * Request named "my_rank" carrying an account id in Uuid and a map id.
 */
using Common;
using UnityEngine;

namespace RB
{
    [ClassSerialize]
    public class MyRankRequest : BasePacket.BaseRequest
    {
        public MyRankRequest()
        {
            Name = "my_rank";
        }

        public string Uuid { get; set; }     
        public int MapId { get; set; }      
    }
}
