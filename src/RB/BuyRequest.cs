/*
 * Serializable request packet named "buy" that carries the uuid and the shop id as strings.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class BuyRequest : BaseRequest
    {
        public string Uuid { get; set; }
        public string ShopId { get; set; }

        public BuyRequest() : base()
        {
            Name = "buy";
        }
    }
}
