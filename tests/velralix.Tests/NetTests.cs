/*
 * Tests the string cipher round trip, HTTP requests made with fgNetRequest against a loopback
 * TcpListener that plays the server, and the Disc position. _Get turns the callback-based request
 * into a blocking call by waiting on an event that the callback sets. The HTTP tests first run an
 * empty action on TestGame, so the shared game and its thread exist before any request is sent.
 * Each test builds its server by hand, so it sees exactly what the client sends and decides when
 * each byte of the answer arrives.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Xunit;

namespace velralix.Tests
{
    public class NetTests
    {
        [Fact]
        public void EncryptDecryptRoundTripsALongText()
        {
            // Insert with a count of 11 repeats the phrase eleven times, giving a text several
            // hundred characters long that includes non-ASCII letters.
            string text = new StringBuilder().Insert(0, "Zoë's café, naïve façade — 12345. ", 11).ToString();
            string cipher = RijndaelSimple.Encrypt(text, "pass", "salt value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256);
            Assert.NotEqual(text, cipher);
            Assert.Equal(text, RijndaelSimple.Decrypt(cipher, "pass", "salt value", "SHA1", 2, "@1B2c3D4e5F6g7H8", 256));
        }

        /// <summary>
        /// Sends one request and blocks for up to 10 seconds until its callback has run. The
        /// callback may run on another thread, and done.Wait is what makes its writes to the
        /// captured locals visible here. If no callback arrives, the assert fails the test.
        /// </summary>
        private static (ENetState, string, object) _Get(string url, object user)
        {
            ENetState state = ENetState.NONE;
            string data = null;
            object back = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                new fgNetRequest().SendHTTPRequest(url, (s, d, u) =>
                {
                    state = s;
                    data = d;
                    back = u;
                    done.Set();
                }, user);
                Assert.True(done.Wait(10000));
            }
            return (state, data, back);
        }

        [Fact]
        public async Task HttpGetCallsBackWithTheBodyOrAnError()
        {
            // Actions on the game's thread run in order, so this empty action returns only after
            // the queued game creation has finished.
            TestGame.Run(() => { });
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The fake server reads request lines up to the blank line that ends the headers and
            // keeps the User-Agent value. It then answers with a body of exactly 5 bytes and
            // closes the connection.
            Task<string> request = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string line, agent = null;
                    while ((line = reader.ReadLine()) != "")
                    {
                        if (line.StartsWith("User-Agent: "))
                        {
                            // 12 is the length of the "User-Agent: " prefix.
                            agent = line.Substring(12);
                        }
                    }
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\nhello");
                    stream.Write(answer, 0, answer.Length);
                    return agent;
                }
            });

            object user = new object();
            var (state, data, back) = _Get("http://127.0.0.1:" + port + "/news", user);
            // Stopping the listener frees the port, so the second request below hits a closed
            // port.
            listener.Stop();
            Assert.Equal(ENetState.SUCCESS, state);
            Assert.Equal("hello", data);
            Assert.Same(user, back);
            // The client must identify itself as "velralix " followed by the version of the
            // assembly that defines fgGame.
            Assert.Equal("velralix " + typeof(fgGame).Assembly.GetName().Version, await request);

            // Nothing listens on the port the closed listener had.
            (state, data, back) = _Get("http://127.0.0.1:" + port + "/news", user);
            Assert.Equal(ENetState.ERROR_NOT_CONNECTED, state);
            Assert.Null(data);
        }

        [Fact]
        public void ARequestReplacedWhileWaitingOrReadingIsClosedAndNeverCallsBack()
        {
            TestGame.Run(() => { });
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            string closed_url = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/";
            closed.Stop();

            // The first part of the answer is sent before the newer request, the rest after it.
            string head = "HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\n";
            // In the first case nothing is sent before the replacement, so the request is still
            // waiting for the answer. In the second case the headers and three body bytes are sent
            // first, so the request is in the middle of reading the body.
            foreach (string[] parts in new[] { new[] { "", head + "hello" }, new[] { head + "hel", "lo" } })
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                fgNetRequest request = new fgNetRequest();
                ConcurrentQueue<ENetState> states = new ConcurrentQueue<ENetState>();
                fgNetRequestCallback cbk = (s, d, u) => states.Enqueue(s);
                request.SendHTTPRequest("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/", cbk, null);
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    while (reader.ReadLine() != "")
                    {
                    }
                    stream.Write(Encoding.ASCII.GetBytes(parts[0]));
                    // Gives the client time to receive the first part before the newer request is
                    // sent.
                    Thread.Sleep(300);
                    // Sending again on the same fgNetRequest replaces the pending request. The new
                    // target has no listener, so the only callback expected is its
                    // ERROR_NOT_CONNECTED.
                    request.SendHTTPRequest(closed_url, cbk, null);
                    // Waits for that single callback before sending the rest of the answer. This
                    // way the old request could still complete if it had not been dropped.
                    Assert.True(SpinWait.SpinUntil(() => states.Count == 1, 10000));
                    stream.Write(Encoding.ASCII.GetBytes(parts[1]));

                    // The replaced request's connection is closed by the client.
                    stream.ReadTimeout = 5000;
                    // Read returning -1 is end of stream, meaning the client closed its side of
                    // the connection.
                    Assert.Equal(-1, reader.Read());
                }
                listener.Stop();
                // Gives a late callback from the replaced request time to arrive, so the check
                // that the queue holds only one state means something.
                Thread.Sleep(100);
                Assert.Equal(new[] { ENetState.ERROR_NOT_CONNECTED }, states);
                // NetState reports the newer request, not the replaced one.
                Assert.Equal(ENetState.ERROR_NOT_CONNECTED, request.NetState);
            }
        }

        [Fact]
        public void DiscPosReadsP0AndMovesBothEnds()
        {
            // Pos reads P0, and setting Pos moves both P0 and P1 to the new value.
            Disc disc = new Disc(1, 2);
            Assert.Equal(new Vector2(1, 2), disc.Pos);
            disc.Pos = new Vector2(5, 6);
            Assert.Equal(new Vector2(5, 6), disc.P0);
            Assert.Equal(new Vector2(5, 6), disc.P1);
        }
    }
}
