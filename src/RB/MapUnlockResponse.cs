/*
 * Response packet whose only payload is UnlockedMapId.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class MapUnlockResponse : BasePacket.BaseResponse
    {
        public MapUnlockResponse()
        {
        }

        public int UnlockedMapId { get; set; }
    }
}
