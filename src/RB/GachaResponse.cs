/*
 * Serializable response packet that returns a gained skin id and a gold amount as integers.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class GachaResponse : BaseResponse
    {
        public int GainedSkinId { get; set; }
        public int GoldAmount { get; set; }

        public GachaResponse() : base() { }
    }
}
