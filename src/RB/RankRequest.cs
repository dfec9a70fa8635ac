/*
 * Request named "rank" carrying a map id and a page number.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class RankRequest : BasePacket.BaseRequest
    {
        public RankRequest()
        {
            Name = "rank";
        }

        public int MapId { get; set; }
        public int Page { get; set; }
    }
}
