using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The melds of a phỏm hand, one CommonVectorValue of card ids each.
    /// </summary>
    [ProtoContract]
    public class PhomListBo
    {
        [ProtoMember(1)]
        public List<CommonVectorValue> listPhom = new List<CommonVectorValue>();
    }
}
