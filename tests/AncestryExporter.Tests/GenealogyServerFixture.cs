using AncestryExporter.Util;
using GenealogyStandIn;
using System;
using System.Net;
using System.Net.Sockets;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// Starts the genealogy server stand-in on a free port of 127.0.0.1 and points the library
    /// at it.
    /// </summary>
    public class GenealogyServerFixture : IDisposable
    {
        public GenealogyServer Server { get; }

        public GenealogyServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = GenealogyServer.Start(port);
            RestService.BaseUrl = Server.BaseUrl;
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}
