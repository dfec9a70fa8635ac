/*
 * Response packet with the account state: ids, nickname, and gold and jewel counts, then arrays of
 * owned skin ids, map records, unlocked map ids, gacha box counts and item data.
 */
using Common;
using DataClass;

namespace RB
{
    [ClassSerialize]
    public class LoginResponse : BasePacket.BaseResponse
    {
        public LoginResponse()
        {
        }

        public int Oid { get; set; }
        public string Uuid { get; set; }
        public string Nickname { get; set; }
        public int Gold { get; set; }
        public int Jewel { get; set; }
        public int[] UserSkinDatas { get; set; }
        public UserMapData[] UserMapDatas { get; set; }
        public int[] UserMapUnlockDatas { get; set; }
        public UserGachaBoxData[] UserGachaBoxDatas { get; set; }
        public UserItemData[] UserItemDatas { get; set; }
    }
}
