/*
 * Request and response bodies for the "server_policy" call. The request sends a single version
 * string, and the response returns a ServerPolicy object from DataClass instead of loose fields.
 */
using Common.BasePacket;
using DataClass;

namespace Common
{
    //Server Policy Request Body
    [ClassSerialize]
    public class ServerPolicyRequest : BaseRequest
    {
        #region Function
        public ServerPolicyRequest()
        {
            Name = "server_policy";
        }

        #endregion

        #region Property
        public string Version { get; set; }

        #endregion
    }

    //Server Policy Response Body
    [ClassSerialize]
    public class ServerPolicyResponse : BaseResponse
    {
        #region Function
        public ServerPolicyResponse()
        {
            //empty
        }

        #endregion

        #region Property
        public ServerPolicy ServerPolicy { get; set; }

        #endregion
    }
}
