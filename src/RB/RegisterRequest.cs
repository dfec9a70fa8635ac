/*
 * Request named "register" whose only payload is a nickname.
 */
using Common;

namespace RB
{
    [ClassSerialize]
    public class RegisterRequest : BasePacket.BaseRequest
    {
        public RegisterRequest()
        {
            Name = "register";
        }

        public string Nickname { get; set; }
    }
}
