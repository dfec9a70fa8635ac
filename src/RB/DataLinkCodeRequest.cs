/*
 * Serializable request packet named "datalink_code_request" that carries a single uuid string.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class DataLinkCodeRequest : BaseRequest
    {
        public string Uuid { get; set; }

        public DataLinkCodeRequest() : base()
        {
            Name = "datalink_code_request";
        }
    }
}
