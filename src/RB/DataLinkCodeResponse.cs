/*
 * Serializable response packet that adds one Code string to the base response.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class DataLinkCodeResponse : BaseResponse
    {
        public string Code { get; set; }

        public DataLinkCodeResponse() : base()
        { }
    }
}
