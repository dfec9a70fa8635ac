// The packet base every request and response derives from.
// Files in namespace RB write BasePacket.BaseRequest with only `using Common;`; this alias lets
// that spelling bind to the namespace below, next to `using Common.BasePacket;`.
global using BasePacket = Common.BasePacket;

namespace Common.BasePacket
{
    /// <summary>
    /// A request; Name is the server path it is posted to (e.g. "login").
    /// </summary>
    [ClassSerialize]
    public class BaseRequest
    {
        public BaseRequest()
        {
        }

        public string Name { get; set; }
    }

    /// <summary>
    /// A response; an empty BaseErrorCode means success, otherwise it names the error.
    /// </summary>
    [ClassSerialize]
    public class BaseResponse
    {
        public BaseResponse()
        {
        }

        public string BaseErrorCode { get; set; }
    }

    /// <summary>
    /// Error codes carried by name in BaseErrorCode.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        IsInvalid,
        NotRanked,
        LocalUser,
    }
}
