using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A top list of players (service 45).
    /// </summary>
    [ProtoContract]
    public class GameTopUser
    {
        [ProtoMember(1)]
        public List<User> lstUser = new List<User>();
    }
}
