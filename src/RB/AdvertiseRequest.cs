/*
 * Serializable request packet named "ad_request" whose only added field is a uuid string.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class AdvertiseRequest : BaseRequest
    {
        public string Uuid { get; set; }

        public AdvertiseRequest() : base()
        {
            Name = "ad_request";
        }
    }
}
