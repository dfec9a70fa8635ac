/*
 * Serializable request packet whose constructor sets its Name to "ad_complete"; it carries request
 * type, uuid and token strings.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class AdvertiseCompleteRequest : BaseRequest
    {
        public string RequestType { get; set; }
        public string Uuid { get; set; }
        public string Token { get; set; }

        public AdvertiseCompleteRequest() : base()
        {
            Name = "ad_complete";
        }
    }
}
