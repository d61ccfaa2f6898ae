// Stand-in for the game server: the console start. `dotnet run --project stubs/GameServer -- 6767`
// listens on 127.0.0.1:6767 (port 0: a free port) until the process is ended; `-- 6767 --config 6768`
// also answers the client's config download (Config.cs) on 127.0.0.1:6768.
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
            int at = Array.IndexOf(args, "--config");
            if (at >= 0 && at + 1 < args.Length)
            {
                server.StartConfig(int.Parse(args[at + 1]));
                Console.WriteLine("config endpoint on http://127.0.0.1:" + server.Config.Port + "/server/config.php");
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
