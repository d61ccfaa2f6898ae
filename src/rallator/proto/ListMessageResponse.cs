using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A list of messages (services 12, 3517).
    /// </summary>
    [ProtoContract]
    public class ListMessageResponse
    {
        [ProtoMember(1)]
        public List<Message> lstMessage = new List<Message>();
    }
}
