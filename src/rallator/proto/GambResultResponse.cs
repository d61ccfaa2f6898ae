/*
 * Pairs the per-player results with a host player name; a missing host name reads as empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace rallator.proto
{
    /// <summary>
    /// A round's result (service 62).
    /// </summary>
    [ProtoContract]
    public class GambResultResponse
    {
        [ProtoMember(1)]
        public List<GambPlayerResult> lstResult = new List<GambPlayerResult>();

        [ProtoMember(2)]
        public string hostPlayer = string.Empty;
    }
}
