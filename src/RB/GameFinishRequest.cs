/*
 * Request named "game_finish" reporting a finished map: the account id, map id, clear record, step
 * count, gold and skin id.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class GameFinishRequest : BasePacket.BaseRequest
    {
        public GameFinishRequest()
        {
            Name = "game_finish";
        }

        public string Uuid { get; set; }     // account id
        public int MapId { get; set; }      // map id
        public int ClearRecordMs { get; set; }      // record
        public int ClearSteps { get; set; }
        public int Gold { get; set; }
        public int SkinId { get; set; }
    }
}
