using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A mailbox message or a koin transfer log entry.
    /// </summary>
    [ProtoContract]
    public class Message
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string sender = string.Empty;

        [ProtoMember(3)]
        public string title = string.Empty;

        [ProtoMember(4)]
        public string message = string.Empty;

        [ProtoMember(5)]
        public int status;
    }
}
