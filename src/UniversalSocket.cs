using System;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// TCP transport to the server selected in ServerManager. Connect returns once connected (or after
/// CONNECT_TIMEOUT_MS); a background thread then reads and hands every read to the handler.
/// mConnected is set on connect and cleared when the connection drops or is closed.
/// </summary>
public class UniversalSocket : RawSocket
{
    const int CONNECT_TIMEOUT_MS = 5000;

    K2SocketHandler mHandler;
    TcpClient mClient = new TcpClient();
    volatile bool mClosed;

    public UniversalSocket(K2SocketHandler handler)
    {
        mHandler = handler;
    }

    public override void Connect()
    {
        ServerInfo serverInfo = ServerManager.GetInstance().GetServerInfo();
        if (serverInfo == null)
        {
            Debug.Log("-------- No server selected");
            return;
        }
        try
        {
            if (!mClient.ConnectAsync(serverInfo.mHost, serverInfo.mPort).Wait(CONNECT_TIMEOUT_MS))
            {
                Debug.Log("-------- Connect timeout: " + serverInfo.mHost + ":" + serverInfo.mPort);
                mClient.Close();
                return;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("-------- Connect error: " + ex.Message);
            return;
        }
        mHandler.mConnected = true;
        Thread readThread = new Thread(ReadLoop);
        readThread.IsBackground = true;
        readThread.Start();
    }

    void ReadLoop()
    {
        byte[] buffer = new byte[8192];
        try
        {
            NetworkStream stream = mClient.GetStream();
            int count;
            while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                byte[] data = new byte[count];
                Buffer.BlockCopy(buffer, 0, data, 0, count);
                mHandler.OnReceive(data);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("-------- Socket read error: " + ex.Message);
        }
        // A socket closed on purpose has already cleared the flag; a later socket may own it now.
        if (!mClosed)
        {
            mHandler.mConnected = false;
        }
    }

    public override void Send(byte[] data)
    {
        mClient.GetStream().Write(data, 0, data.Length);
    }

    public override void Close()
    {
        mClosed = true;
        mHandler.mConnected = false;
        mClient.Close();
    }
}
