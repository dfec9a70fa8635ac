/*
 * Response packet whose only payload is an array of RankData.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class RankResponse : BasePacket.BaseResponse
    {
        public RankResponse()
        {
        }

        public RankData[] RankDatas { get; set; }
    }
}
