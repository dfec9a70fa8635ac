/*
 * One ranking entry with a rank, nickname, recorded time and skin id; RankResponse carries an
 * array of them.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class RankData
    {
        public RankData()
        {}

        public int Rank { get; set; }
        public string Nickname { get; set; }
        public int RecordMs { get; set; }
        public int SkinId { get; set; }
    }
}
