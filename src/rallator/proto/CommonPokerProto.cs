using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The poker community cards and the pot money (service 512).
    /// </summary>
    [ProtoContract]
    public class CommonPokerProto
    {
        [ProtoMember(1)]
        public List<int> aCard = new List<int>();

        [ProtoMember(2)]
        public List<long> aMoney = new List<long>();
    }
}
