/*
 * Request named "game_start" carrying an account id in Uuid and a map id.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class GameStartRequest : BasePacket.BaseRequest
    {
        public GameStartRequest()
        {
            Name = "game_start";
        }

        public string Uuid { get; set; }     // account id
        public int MapId { get; set; }      // map id
    }
}
