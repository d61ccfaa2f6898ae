using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// The init config reply (service 150).
    /// </summary>
    [ProtoContract]
    public class InitInfoResponse
    {
        [ProtoMember(1)]
        public SmsSyntax smsRecoverPwd;
    }
}
