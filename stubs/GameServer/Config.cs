// Stand-in for the config server that ServerManager.DownloadAndParse reads
// (https://config.example/server/config.php?...; the engine stand-in's UNITY_URL_MAP points it here):
// a minimal HTTP answer on 127.0.0.1 to GET /server/config.php with the JSON that the client parses,
// built from the server's settings: Server.ConfigServers ("host:port"; none: this server) and
// Server.ConfigShow (1: the client shows the server picker).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Config
    {
        readonly Server mServer;
        readonly TcpListener mListener;

        public int Port { get; private set; }

        public Config(Server server, int port)
        {
            mServer = server;
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            mListener.Stop();
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                    using (TcpClient client = mListener.AcceptTcpClient())
                    {
                        try
                        {
                            Answer(client);
                        }
                        catch (IOException)
                        {
                        }
                    }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        void Answer(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            bool found = request.Length > 1 && request[0] == "GET" && request[1].Split('?')[0] == "/server/config.php";
            string body = found ? Json(((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString()) : "not found";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: "
                + (found ? "application/json" : "text/plain") + "; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(bytes);
            if (mServer.Verbose)
                Console.WriteLine("config: " + string.Join(" ", request) + (found ? "" : " (404)"));
        }

        string Json(string clientIp)
        {
            JArray servers = new JArray();
            lock (mServer)
            {
                if (mServer.ConfigServers.Count == 0)
                    servers.Add(new JObject { { "id", 1 }, { "n", "Server 1" }, { "ip", "127.0.0.1:" + mServer.Port }, { "st", 0 } });
                for (int i = 0; i < mServer.ConfigServers.Count; i++)
                    servers.Add(new JObject { { "id", i + 1 }, { "n", "Server " + (i + 1) }, { "ip", mServer.ConfigServers[i] }, { "st", 0 } });
                // "config": the code's own defaults (hotline, Facebook-error page, avatar host), version 1.
                return new JObject
                {
                    { "server", servers },
                    { "show", mServer.ConfigShow },
                    { "ip", clientIp },
                    { "dis", 1 },
                    { "config", new JObject { { "cskh_tel", new JArray("0900000000") }, { "fbpwd", "http://portal.example/fb" },
                        { "avatar", "http://avatar.portal.example" }, { "rv", "1" } } },
                }.ToString();
            }
        }
    }
}
