/*
 * Gives one player's username, point, money, balance, cards and flags for a round;
 * GambResultResponse carries a list of these.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// One player's part of a round's result.
    /// </summary>
    [ProtoContract]
    public class GambPlayerResult
    {
        [ProtoMember(1)]
        public string username = string.Empty;

        [ProtoMember(2)]
        public int point;

        [ProtoMember(3)]
        public long money;

        [ProtoMember(4)]
        public long balance;

        /// <summary>
        /// Starts empty, so a result with no cards reads as an empty list.
        /// </summary>
        [ProtoMember(5)]
        public List<int> lstCardId = new List<int>();

        [ProtoMember(6)]
        public int bigWinner;

        [ProtoMember(7)]
        public int tlThoi;

        [ProtoMember(8)]
        public long position;
    }
}
