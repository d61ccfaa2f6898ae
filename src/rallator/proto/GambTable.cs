/*
 * Describes one listed table: its id, name and blind, its player count against its capacity, and
 * the hasPassword and isPlaying flags; ListGambTableResponse holds a list of them.
 */
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// One table of a table list.
    /// </summary>
    [ProtoContract]
    public class GambTable
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name = string.Empty;

        [ProtoMember(3)]
        public long blind;

        [ProtoMember(4)]
        public int numPlayer;

        [ProtoMember(5)]
        public int maxPlayer;

        [ProtoMember(6)]
        public bool hasPassword;

        [ProtoMember(7)]
        public bool isPlaying;
    }
}
