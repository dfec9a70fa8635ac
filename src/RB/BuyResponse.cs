/*
 * Serializable response packet that adds one ShopId string to the base response.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class BuyResponse : BaseResponse
    {
        public string ShopId { get; set; }

        public BuyResponse() : base()
        { }
    }
}
