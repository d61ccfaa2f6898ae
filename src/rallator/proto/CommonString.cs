/*
 * Wraps a single string for the wire; an absent field reads as empty.
 */
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// One string.
    /// </summary>
    [ProtoContract]
    public class CommonString
    {
        [ProtoMember(1)]
        public string value = string.Empty;
    }
}
