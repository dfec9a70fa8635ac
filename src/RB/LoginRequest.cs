/*
 * Request named "login" whose only payload is the account id in Uuid.
 */
using Common;
using UnityEngine;

namespace RB
{
    [ClassSerialize]
    public class LoginRequest : BasePacket.BaseRequest
    {
        public LoginRequest()
        {
            Name = "login";
        }

        public string Uuid { get; set; }     // account id
    }
}
