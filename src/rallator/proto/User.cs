/*
 * Describes one player: name, avatar, balance, gender, level, online flag, win and loss counts,
 * the game name with room and table ids, and the relationship and session strings. Every string
 * and list starts empty, so absent fields never read as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A player as the user info, friend and top lists give it.
    /// </summary>
    [ProtoContract]
    public class User
    {
        [ProtoMember(1)]
        public string username = string.Empty;

        [ProtoMember(2)]
        public string screenName = string.Empty;

        [ProtoMember(3)]
        public string imgAvatar = string.Empty;

        [ProtoMember(4)]
        public long balance;

        [ProtoMember(5)]
        public int gender;

        [ProtoMember(6)]
        public int god;

        [ProtoMember(7)]
        public int level;

        [ProtoMember(8)]
        public int online;

        [ProtoMember(9)]
        public long winMatch;

        [ProtoMember(10)]
        public long looseMatch;

        [ProtoMember(11)]
        public string gameName = string.Empty;

        [ProtoMember(12)]
        public int roomId;

        [ProtoMember(13)]
        public int tableId;

        [ProtoMember(14)]
        public string relationship = string.Empty;

        [ProtoMember(15)]
        public string session = string.Empty;

        [ProtoMember(16)]
        public string experience = string.Empty;

        [ProtoMember(17)]
        public string addtionInfor = string.Empty;

        /// <summary>
        /// exp is a list of ExperienceInfo entries, separate from the experience string at tag 16.
        /// </summary>
        [ProtoMember(18)]
        public List<ExperienceInfo> exp = new List<ExperienceInfo>();

        /// <summary>
        /// id is a long at tag 19; the tag numbers, not the order of the fields, decide how each
        /// value is read.
        /// </summary>
        [ProtoMember(19)]
        public long id;
    }
}
