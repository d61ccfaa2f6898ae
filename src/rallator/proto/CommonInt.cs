using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// One integer.
    /// </summary>
    [ProtoContract]
    public class CommonInt
    {
        [ProtoMember(1)]
        public long value;
    }
}
