/*
 * Member numbers fix the protobuf layout; the shown server fills either the seed pair or the
 * account fields, never both.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The login reply (services 1, 90, 3007): with genSeed set, the seed for the auth step;
    /// otherwise the player's data.
    /// </summary>
    [ProtoContract]
    public class LoginResponse
    {
        [ProtoMember(1)]
        public bool hasKM;

        [ProtoMember(2)]
        public bool genSeed;

        /// <summary>
        /// Drawn from 100000 to 999999; the password is scrambled with it, and the server forgets
        /// it after one try.
        /// </summary>
        [ProtoMember(3)]
        public int seedCode;

        [ProtoMember(4)]
        public List<string> lstDisableGame = new List<string>();

        [ProtoMember(5)]
        public string username = string.Empty;

        [ProtoMember(6)]
        public string screenName = string.Empty;

        [ProtoMember(7)]
        public string imgAvatar = string.Empty;

        [ProtoMember(8)]
        public long balance;

        /// <summary>
        /// Filled from the account's Vip.
        /// </summary>
        [ProtoMember(9)]
        public int god;

        [ProtoMember(10)]
        public int gender;

        /// <summary>
        /// The session id, a dash and a random number.
        /// </summary>
        [ProtoMember(11)]
        public string session = string.Empty;

        [ProtoMember(12)]
        public int tableId;
    }
}
