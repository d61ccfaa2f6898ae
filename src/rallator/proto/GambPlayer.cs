/*
 * Describes one seated player: name, avatar, balance, several yes/no states kept as ints, the
 * poker money and status fields, and the cards. Strings and lists start empty, so fields absent on
 * the wire never read as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A seated poker or xi to player (service 500).
    /// </summary>
    [ProtoContract]
    public class GambPlayer
    {
        [ProtoMember(1)]
        public string username = string.Empty;

        [ProtoMember(2)]
        public string screenName = string.Empty;

        [ProtoMember(3)]
        public int seatPosition;

        [ProtoMember(4)]
        public long balance;

        [ProtoMember(5)]
        public int isPlaying;

        [ProtoMember(6)]
        public int isHost;

        [ProtoMember(7)]
        public int gender;

        [ProtoMember(8)]
        public string imgAvatar = string.Empty;

        [ProtoMember(9)]
        public int quiter;

        [ProtoMember(10)]
        public long pokerMoney;

        [ProtoMember(11)]
        public long pokerPotMoney;

        [ProtoMember(12)]
        public int pokerStatus;

        [ProtoMember(13)]
        public string desc = string.Empty;

        [ProtoMember(14)]
        public int isReady;

        [ProtoMember(15)]
        public int numCard;

        [ProtoMember(16)]
        public List<int> lstCardId = new List<int>();

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0. Without it a 0 would
        /// be left out and the receiver would keep the -1 default. pbStatus below works the same
        /// way.
        /// </summary>
        [ProtoMember(17, IsRequired = true)]
        public int cardStack = -1;

        [ProtoMember(18, IsRequired = true)]
        public int pbStatus = -1;

        [ProtoMember(19)]
        public long pbBlind;
    }
}
