// Stand-in for the game's server: the console entry that runs GameServer until killed.
using System;
using System.Threading;

namespace FindingLove.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            var port = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable("FINDINGLOVE_SERVER_PORT");
            var server = new GameServer { Out = Console.Out };
            int p = string.IsNullOrEmpty(port) ? 5080 : int.Parse(port);
            server.Start(p);
            Console.WriteLine($"listening on http://127.0.0.1:{p}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
