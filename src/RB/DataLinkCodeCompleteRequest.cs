/*
 * Serializable request packet named "datalink_code_complete" whose only added field is a Code
 * string.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class DataLinkCodeCompleteRequest : BaseRequest
    {
        public string Code { get; set; }

        public DataLinkCodeCompleteRequest() : base()
        {
            Name = "datalink_code_complete";
        }
    }
}
