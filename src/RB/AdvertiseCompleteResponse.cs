/*
 * Serializable response packet that adds an array of RewardResult entries to the base response.
 */
using Common;
using Common.BasePacket;
using DataClass;

namespace RB
{
    [ClassSerialize]
    public class AdvertiseCompleteResponse : BaseResponse
    {
        public RewardResult[] RewardResults { get; set; }

        public AdvertiseCompleteResponse() : base() { }
    }
}
