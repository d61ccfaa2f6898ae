using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A list of players (service 30).
    /// </summary>
    [ProtoContract]
    public class ListUserResponse
    {
        [ProtoMember(1)]
        public List<User> lstUser = new List<User>();
    }
}
