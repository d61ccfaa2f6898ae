/*
 * At a poker match end, holds the money per user and per pot, the pots with their winner
 * positions, the show-down list and the community cards.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The poker match end (service 513).
    /// </summary>
    [ProtoContract]
    public class ListSmallPotProto
    {
        [ProtoMember(1)]
        public List<long> aUserMoney = new List<long>();

        [ProtoMember(2)]
        public List<long> aPotMoney = new List<long>();

        [ProtoMember(3)]
        public List<SmallPotProto> aPots = new List<SmallPotProto>();

        [ProtoMember(4)]
        public List<int> aShowDown = new List<int>();

        [ProtoMember(5)]
        public List<int> communityCard = new List<int>();
    }
}
