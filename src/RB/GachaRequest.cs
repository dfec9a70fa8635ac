/*
 * Serializable request packet named "gacha" that carries a uuid string and an integer gacha box
 * key.
 */
using Common;
using Common.BasePacket;

namespace RB
{
    [ClassSerialize]
    public class GachaRequest : BaseRequest
    {
        public string Uuid { get; set; }
        public int GachaBoxKey { get; set; }

        public GachaRequest() : base()
        {
            Name = "gacha";
        }
    }
}
