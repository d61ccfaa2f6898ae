using System;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

/// <summary>
/// The protobuf model of the rallator.proto messages. Every type is handed on to protobuf-net's
/// default runtime model, which builds it from the [ProtoContract] and [ProtoMember] attributes.
/// </summary>
public class PbMethodSerializer : TypeModel
{
    protected override ISerializer<T> GetSerializer<T>()
    {
        // A reader state on the default model is the public way to ask that model for its
        // serializer.
        ProtoReader.State state = ProtoReader.State.Create(ReadOnlyMemory<byte>.Empty, RuntimeTypeModel.Default);
        try
        {
            return state.GetSerializer<T>();
        }
        finally
        {
            state.Dispose();
        }
    }
}
