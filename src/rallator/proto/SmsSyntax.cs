using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// An SMS syntax: the code to send and the number to send it to.
    /// </summary>
    [ProtoContract]
    public class SmsSyntax
    {
        [ProtoMember(1)]
        public string serviceCode = string.Empty;

        [ProtoMember(2)]
        public string serviceNumber = string.Empty;
    }
}
