/*
 * Response packet whose only payload is the integer GoldSpawn.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class GameStartResponse : BasePacket.BaseResponse
    {
        public GameStartResponse()
        {
        }

        public int GoldSpawn { get; set; }
    }
}
