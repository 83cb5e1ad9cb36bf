// Stand-in for the genealogy server: command line entry.
// Usage: mono GenealogyServer.exe <port> [dataFolder]   (dataFolder defaults to data/ beside the exe)
using System;
using System.Threading;

namespace GenealogyStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GenealogyServer.exe <port> [dataFolder]");
                return 2;
            }
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            GenealogyServer server;
            try { server = GenealogyServer.Start(port, args.Length > 1 ? args[1] : null); }
            catch (Exception e) { Console.Error.WriteLine("cannot start: " + e.Message); return 1; }
            using (server)
            {
                Console.WriteLine("genealogy server stand-in listening on " + server.BaseUrl + "/");
                stop.Wait();
            }
            return 0;
        }
    }
}
