/*
 * Serializable response packet that adds a single Token string to the base response.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class AdvertiseResponse : BaseResponse
    {
        public string Token { get; set; }

        public AdvertiseResponse() : base() { }
    }
}
