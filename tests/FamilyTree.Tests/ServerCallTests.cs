/*
 * Starts a loopback HttpListener on a free port that answers a single request with a fixed JSON
 * body and records the method, path and body it got. The tests call HttpClientHelper and
 * ActionHelper against it and compare both the returned text and the recorded request. Another
 * check asks a port where nothing listens and expects null.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FamilyTree;
using Xunit;

namespace FamilyTree.Tests
{
    /// <summary>
    /// Every page reaches the server through HttpClientHelper and ActionHelper.
    /// </summary>
    public class ServerCallTests
    {
        [Fact]
        public void GetReturnsTheBodyAndNullWhenNoServerAnswers()
        {
            using (var server = new OneAnswerServer(@"{""Result"":1,""Message"":"""",""Data"":[]}"))
            {
                Assert.Equal(@"{""Result"":1,""Message"":"""",""Data"":[]}", HttpClientHelper.GetResponse(server.Url + "/api/Host/GetVserionInfo?versionType=XPW"));
                // Trim drops the trailing space left by the empty GET body, so only the method and
                // the path with its query remain.
                Assert.Equal("GET /api/Host/GetVserionInfo?versionType=XPW", server.Request);
            }
            // MainWindow checks for null when nothing listens
            Assert.Null(HttpClientHelper.GetResponseAuthority("http://127.0.0.1:" + FreePort() + "/api/x"));
        }

        [Fact]
        public void PostJObjectSendsTheJsonAndReadsTheAnswer()
        {
            using (var server = new OneAnswerServer(@"{""Result"":""0"",""Message"":""ok"",""Data"":{""orderno"":""N1""}}"))
            {
                var answer = ActionHelper.postJObject(server.Url + "/api/Payment/JiaPuOrder", @"{""MoneySum"":1000}");

                Assert.Equal("N1", answer["Data"]["orderno"].ToString());
                Assert.Equal(@"POST /api/Payment/JiaPuOrder {""MoneySum"":1000}", server.Request);
            }
        }

        /// <summary>
        /// Binding to port 0 lets the system choose a free port; the listener is stopped at once,
        /// so the port is known to be free only at the moment it is read.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Answers one request with a fixed JSON body and records it.</summary>
        sealed class OneAnswerServer : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            readonly Task _serving;
            public string Url { get; }
            public string Request { get; private set; }

            public OneAnswerServer(string body)
            {
                // HttpListener prefixes must end in a slash, so Url is kept without one for
                // callers and the prefix adds it.
                Url = "http://127.0.0.1:" + FreePort();
                _listener.Prefixes.Add(Url + "/");
                _listener.Start();
                _serving = Task.Run(() =>
                {
                    // GetContext blocks until the first request arrives; the task serves only that
                    // one and then ends.
                    var context = _listener.GetContext();
                    string sent = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Request = (context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + sent).Trim();
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });
            }

            public void Dispose()
            {
                // Waits at most ten seconds for the request to be served, so a test that never
                // sends one cannot hang forever, then closes the listener to free the port.
                _serving.Wait(TimeSpan.FromSeconds(10));
                _listener.Close();
            }
        }
    }
}
