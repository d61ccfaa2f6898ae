using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A list of integers and a list of strings: the body of most requests and replies.
    /// </summary>
    [ProtoContract]
    public class CommonVectorValue
    {
        [ProtoMember(1)]
        public List<long> lstIntValue = new List<long>();

        [ProtoMember(2)]
        public List<string> lstStringValue = new List<string>();
    }
}
