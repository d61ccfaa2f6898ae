// Stand-in for the game server: the listener on 127.0.0.1, one Session per connection, the handler
// registry and the state held in memory.
//
// Handlers: a static method marked [Service(id)] in any file of this project answers the requests
// of that service id; files group them by area (Accounts.cs, later Lobby.cs, Tables.cs, games/*.cs,
// Social.cs, Money.cs, Help.cs). The body is parsed as the type of the second parameter:
//     [Service(25)]  static void Balance(Session s)                         no body needed
//     [Service(0)]   static void Register(Session s, CommonVectorValue req)  a rallator.proto message
//     [Service(3003)] static void Upload(Session s, byte[] body)            the raw bytes
// [Service(Server.Disconnected)] is called when a connection ends. Handlers run one at a time under
// the server's lock, so they read and change the state freely, and answer with s.Send(serviceId,
// message), s.Server.SendToTable(tableId, serviceId, message) or s.Server.SessionOf(account).
//
// Tests start it in-process: new Server().Start(0) picks a free loopback port (Port); Stop() ends it.
// StartConfig(0) adds the config endpoint (Config.cs) on another free port (Config.Port).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ProtoBuf.Meta;

namespace GameServer
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ServiceAttribute : Attribute
    {
        public readonly int Id;

        public ServiceAttribute(int id)
        {
            Id = id;
        }
    }

    public class Server
    {
        public const int Disconnected = -1;

        static readonly Dictionary<int, List<MethodInfo>> sHandlers = FindHandlers();

        TcpListener mListener;
        int mNextSessionId;

        public bool Verbose;
        public int Port { get; private set; }
        public readonly List<Session> Sessions = new List<Session>();
        // Accounts by user name.
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        // The draws of the games and codes; a test seeds it to play a known deal.
        public Random Random = new Random();
        // The config endpoint (Config.cs), when started: the servers it lists ("host:port"; none: this
        // one) and its "show" flag.
        public Config Config;
        public readonly List<string> ConfigServers = new List<string>();
        public int ConfigShow = 1;

        static Dictionary<int, List<MethodInfo>> FindHandlers()
        {
            Dictionary<int, List<MethodInfo>> handlers = new Dictionary<int, List<MethodInfo>>();
            foreach (Type t in typeof(Server).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    foreach (ServiceAttribute a in m.GetCustomAttributes<ServiceAttribute>())
                    {
                        if (!handlers.ContainsKey(a.Id))
                            handlers[a.Id] = new List<MethodInfo>();
                        handlers[a.Id].Add(m);
                    }
            return handlers;
        }

        public Server Start(int port = 0)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
            return this;
        }

        public Server StartConfig(int port = 0)
        {
            Config = new Config(this, port);
            return this;
        }

        public void Stop()
        {
            mListener.Stop();
            if (Config != null)
                Config.Stop();
            lock (this)
            {
                foreach (Session s in Sessions.ToList())
                    s.Close();
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = mListener.AcceptTcpClient();
                    Session s;
                    lock (this)
                    {
                        s = new Session(this, ++mNextSessionId, client);
                        Sessions.Add(s);
                    }
                    Log(s, "connected");
                    Thread read = new Thread(s.ReadLoop);
                    read.IsBackground = true;
                    read.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        internal void Dispatch(Session s, int serviceId, byte[] body)
        {
            lock (this)
            {
                if (serviceId == Disconnected)
                    Sessions.Remove(s);
                List<MethodInfo> handlers;
                if (!sHandlers.TryGetValue(serviceId, out handlers))
                {
                    if (serviceId != Disconnected)
                        Log(s, "no handler for service " + serviceId);
                    return;
                }
                Log(s, "request " + serviceId + " (" + (body == null ? 0 : body.Length) + " bytes)");
                foreach (MethodInfo m in handlers)
                {
                    try
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        object[] args = new object[ps.Length];
                        args[0] = s;
                        if (ps.Length > 1)
                            args[1] = ps[1].ParameterType == typeof(byte[]) ? body
                                : RuntimeTypeModel.Default.Deserialize(new MemoryStream(body ?? new byte[0]), null, ps[1].ParameterType);
                        m.Invoke(null, args);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("game server: service " + serviceId + ": " + (e.InnerException ?? e));
                    }
                }
            }
        }

        internal void Log(Session s, string text)
        {
            if (Verbose)
                Console.WriteLine("session " + s.Id + (s.User != null ? " (" + s.User.UserName + ")" : "") + ": " + text);
        }

        /// <summary>
        /// Sends to every session at that table, but the one given.
        /// </summary>
        public void SendToTable(int tableId, int serviceId, object message, Session except = null)
        {
            foreach (Session s in Sessions)
                if (s.TableId == tableId && s != except)
                    s.Send(serviceId, message);
        }

        /// <summary>
        /// The session where that account is logged in, or null.
        /// </summary>
        public Session SessionOf(Account account)
        {
            return Sessions.FirstOrDefault(s => s.User == account);
        }
    }
}
