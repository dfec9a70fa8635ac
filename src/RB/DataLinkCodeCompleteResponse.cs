/*
 * Serializable response packet that adds one Uuid string to the base response fields.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class DataLinkCodeCompleteResponse : BaseResponse
    {
        public string Uuid { get; set; }

        public DataLinkCodeCompleteResponse() : base()
        { }
    }
}
