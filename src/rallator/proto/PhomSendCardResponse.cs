using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The phỏm send card reply (service 61): who sent which cards onto whose phỏm; no cards when
    /// the sender declined.
    /// </summary>
    [ProtoContract]
    public class PhomSendCardResponse
    {
        [ProtoMember(1)]
        public string username = string.Empty;
        [ProtoMember(2)]
        public string targetUsername = string.Empty;
        [ProtoMember(3)]
        public List<int> lstCardId = new List<int>();
    }
}
