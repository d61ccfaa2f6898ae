using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// One entry of a player's game achievements.
    /// </summary>
    [ProtoContract]
    public class ExperienceInfo
    {
        [ProtoMember(1)]
        public string gameCode = string.Empty;

        [ProtoMember(2)]
        public int level;

        [ProtoMember(3)]
        public long winMatch;

        [ProtoMember(4)]
        public long looseMatch;
    }
}
