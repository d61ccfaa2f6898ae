using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// One pot of a poker match end and its winners.
    /// </summary>
    [ProtoContract]
    public class SmallPotProto
    {
        [ProtoMember(1)]
        public int index;

        [ProtoMember(2)]
        public List<int> aWinnerPosition = new List<int>();
    }
}
