// Stands in for the signaling relay server: runs SignalingServer on the url given as the first
// argument (ws://127.0.0.1:PORT) until the process is stopped (Ctrl+C or a kill).
using System;
using System.Threading;

namespace Braterel.Awrtc.Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/SignalingServer -- ws://127.0.0.1:PORT");
                return 1;
            }
            var server = new SignalingServer(args[0]);
            server.Start();
            Console.WriteLine("Relay listening on " + args[0] + " (exclusive addresses on /, shared on /shared). Ctrl+C stops it.");
            var stop = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
