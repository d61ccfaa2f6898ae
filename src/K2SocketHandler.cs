using System.Collections.Generic;

/// <summary>
/// The socket callback target of K2Socket1. The transport sets mConnected and hands every read to
/// OnReceive on its read thread. The reads wait in a queue until K2Socket1.HandleReceivedData
/// parses them on the main thread.
/// </summary>
public class K2SocketHandler
{
    public volatile bool mConnected;
    protected InputHandler mHandler;
    Queue<byte[]> mReceived = new Queue<byte[]>();

    public K2SocketHandler()
    {
        mHandler = new InputHandler();
    }

    /// <summary>
    /// Called on the read thread with the bytes of one read.
    /// </summary>
    public void OnReceive(byte[] data)
    {
        lock (mReceived)
        {
            mReceived.Enqueue(data);
        }
    }

    /// <summary>
    /// The oldest queued read, or null when none is waiting.
    /// </summary>
    protected byte[] NextReceived()
    {
        lock (mReceived)
        {
            if (mReceived.Count == 0)
            {
                return null;
            }
            return mReceived.Dequeue();
        }
    }
}
