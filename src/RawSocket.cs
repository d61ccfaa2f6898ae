/// <summary>
/// The transport under K2Socket1: connects, sends framed packets and closes.
/// </summary>
public abstract class RawSocket
{
    public abstract void Connect();

    public abstract void Send(byte[] data);

    public abstract void Close();
}
