/*
 * Carries what a client gets when it joins a table: name, blinds and limits, timers, player cap,
 * the chuong bet and flip times and limits, the state and the seated players. Fields absent on the
 * wire keep their zero or empty defaults.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The join table reply (service 51); turn holds the game code.
    /// </summary>
    [ProtoContract]
    public class JoinTableResponse
    {
        [ProtoMember(1)]
        public string turn = string.Empty;

        [ProtoMember(2)]
        public long maxTo;

        [ProtoMember(3)]
        public string tableName = string.Empty;

        [ProtoMember(4)]
        public long tableBlind;

        [ProtoMember(5)]
        public long minBlind;

        [ProtoMember(6)]
        public long maxBlind;

        [ProtoMember(7)]
        public long time;

        [ProtoMember(8)]
        public int timeTurn;

        [ProtoMember(9)]
        public int maxPlayer;

        [ProtoMember(10)]
        public int chuongBetTime;

        [ProtoMember(11)]
        public int chuongFlipTime;

        [ProtoMember(12)]
        public long minChuong;

        [ProtoMember(13)]
        public long maxChuong;

        [ProtoMember(14)]
        public int state;

        /// <summary>
        /// Each entry is a full GambPlayer; the list starts empty, so a join with no players still
        /// gives a usable list.
        /// </summary>
        [ProtoMember(15)]
        public List<GambPlayer> lstPlayer = new List<GambPlayer>();
    }
}
