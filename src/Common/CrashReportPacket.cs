/*
 * Request and response bodies for a crash report call. The request sets Name to "crashreport" and
 * carries the device id, platform, client and asset versions and the report text, while the
 * response adds nothing to BaseResponse.
 */
using Common.BasePacket;

namespace Common
{
    //CrashReport Request Body
    [ClassSerialize]
    public class CrashReportRequest : BaseRequest
    {
        #region Function
        public CrashReportRequest()
        {
            Name = "crashreport";
        }

        #endregion

        #region Property
        public string Uuid { get; set; }
        public string Platform { get; set; }
        public string ClientVersion { get; set; }
        public string AssetVersion { get; set; }
        public string Report { get; set; }

        #endregion
    }

    //CrashReport Response Body
    [ClassSerialize]
    public class CrashReportResponse : BaseResponse
    {
        #region Function
        public CrashReportResponse()
        {
            //empty
        }

        #endregion
    }
}
