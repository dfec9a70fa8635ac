/*
 * Response packet with the updated UserMapData, first-clear and best-record flags, the gold
 * gained, and an array of reward results.
 */
using Common;
using DataClass;

namespace RB
{
    [ClassSerialize]
    public class GameFinishResponse : BasePacket.BaseResponse
    {
        public GameFinishResponse()
        {
        }

        public UserMapData UserMapData { get; set; }
        public bool IsFirstClear { get; set; }
        public bool IsBest { get; set; }
        public int GainedGold { get; set; }
        public RewardResult[] RewardResults { get; set; }
    }
}
