/*
 * Holds the blind amounts and positions, the dealer position, and the turn, card and user lists of
 * a poker deal.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The poker deal (service 504).
    /// </summary>
    [ProtoContract]
    public class DealHoleCards
    {
        [ProtoMember(1)]
        public long smallBlind;

        [ProtoMember(2)]
        public long bigBlind;

        [ProtoMember(3)]
        public int dealerPosition;

        [ProtoMember(4)]
        public long smallBlindPos;

        /// <summary>
        /// bigBlindPos is a list, while smallBlindPos is a single value; lists start empty, so an
        /// absent field reads as an empty list, not null.
        /// </summary>
        [ProtoMember(5)]
        public List<long> bigBlindPos = new List<long>();

        [ProtoMember(6)]
        public List<long> turn = new List<long>();

        [ProtoMember(7)]
        public List<int> cards = new List<int>();

        [ProtoMember(8)]
        public List<int> listUser = new List<int>();
    }
}
