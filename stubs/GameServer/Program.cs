// Stand-in for the game server: the console start. `dotnet run --project stubs/GameServer -- 6767`
// listens on 127.0.0.1:6767 (port 0: a free port) until the process is ended.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Server server = new Server();
            server.Verbose = true;
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 6767);
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
