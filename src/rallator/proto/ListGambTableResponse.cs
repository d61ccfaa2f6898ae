using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The table list reply (services 5, 354).
    /// </summary>
    [ProtoContract]
    public class ListGambTableResponse
    {
        [ProtoMember(1)]
        public List<GambTable> lstTable = new List<GambTable>();
    }
}
