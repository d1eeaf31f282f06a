// Stand-in for the Velrenia waiter service (not the real service): the command line that starts it.
using System;
using System.Threading;

namespace VelreniaServer
{
    public static class Program
    {
        private const string Usage = "usage: mono VelreniaServer.exe --port <port> --user <userId> --secret <userSecret>";

        public static int Main(string[] args)
        {
            int port = 0;
            string user = null, secret = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": int.TryParse(args[i + 1], out port); break;
                    case "--user": user = args[i + 1]; break;
                    case "--secret": secret = args[i + 1]; break;
                    default: port = 0; i = args.Length; break;
                }
            }
            if (args.Length % 2 != 0 || port <= 0 || port > 65535 || string.IsNullOrEmpty(user) || secret == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            using (var server = new Server(port, user, secret))
            {
                server.Start();
                Console.WriteLine($"Velrenia stand-in on {server.BaseUrl} for user {user}; Enter or Ctrl-C stops it.");
                var stopped = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };
                new Thread(() =>
                {
                    // Enter stops; when stdin is closed (running in the background) keep running.
                    if (Console.In.ReadLine() != null) stopped.Set();
                }) { IsBackground = true }.Start();
                stopped.WaitOne();
                Console.WriteLine("Stopping.");
            }
            return 0;
        }
    }
}
