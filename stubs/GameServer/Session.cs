// Stand-in for the game server: one client connection. It reads the client's K2 frames ("K2", service
// id and body length as 4-byte big-endian ints, then the protobuf body, as K2Socket1.SendPacket
// writes them) and hands each to the server's handlers; Send writes a frame back the same way.
using System;
using System.IO;
using System.Net.Sockets;
using ProtoBuf.Meta;

namespace GameServer
{
    public class Session
    {
        public readonly Server Server;
        public readonly int Id;
        // The logged-in account, null before login and after logout.
        public Account User;
        // The seed of the pending login by name (0: none).
        public int Seed;
        // The table the user is at (0: none).
        public int TableId;

        TcpClient mClient;
        NetworkStream mStream;

        public Session(Server server, int id, TcpClient client)
        {
            Server = server;
            Id = id;
            mClient = client;
            mStream = client.GetStream();
        }

        /// <summary>
        /// Refuses a request: the client shows the message (64000).
        /// </summary>
        public void Refuse(string msg)
        {
            Send(64000, new rallator.proto.CommonString { value = msg });
        }

        /// <summary>
        /// Sends a frame; a null message is a frame with an empty body.
        /// </summary>
        public void Send(int serviceId, object message)
        {
            MemoryStream body = new MemoryStream();
            if (message != null)
                RuntimeTypeModel.Default.Serialize(body, message);
            int length = (int)body.Length;
            byte[] frame = new byte[10 + length];
            frame[0] = (byte)'K';
            frame[1] = (byte)'2';
            for (int i = 0; i < 4; i++)
            {
                frame[2 + i] = (byte)(serviceId >> (24 - 8 * i));
                frame[6 + i] = (byte)(length >> (24 - 8 * i));
            }
            body.Position = 0;
            body.Read(frame, 10, length);
            Server.Log(this, "reply " + serviceId + " (" + length + " bytes)");
            try
            {
                lock (mStream)
                    mStream.Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The client has gone; its read loop ends the session.
            }
        }

        internal void ReadLoop()
        {
            byte[] header = new byte[10];
            try
            {
                while (true)
                {
                    mStream.ReadExactly(header, 0, 10);
                    if (header[0] != 'K' || header[1] != '2')
                        break;
                    int service = (header[2] << 24) | (header[3] << 16) | (header[4] << 8) | header[5];
                    int length = (header[6] << 24) | (header[7] << 16) | (header[8] << 8) | header[9];
                    byte[] body = new byte[length];
                    mStream.ReadExactly(body, 0, length);
                    Server.Dispatch(this, service, body);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
            {
            }
            Close();
            Server.Log(this, "closed");
            Server.Dispatch(this, Server.Disconnected, null);
        }

        public void Close()
        {
            mClient.Close();
        }
    }
}
