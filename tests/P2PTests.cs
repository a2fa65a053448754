/*
 * Tests that drive peer-to-peer through NfcDiscoveryManager, with the peer described by a
 * temporary file. WithPeer writes that file, points NFCAPI_PEER at it, starts an initiator and
 * waits for OnP2pPeerDetected, then hands the provider, the detection and the file path to the
 * test body. Each test body creates a connection from the provider and subscribes its events
 * before Connect, because the events arrive on other threads. It then waits on reset events, each
 * for up to 10 seconds. Frames the initiator sends show up as hex lines in the file at the path
 * plus ".out", and the tests read that file back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NFC;
using NFC.Provider.Ixtanex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Peer-to-peer as a program drives it through NfcDiscoveryManager, with the nfcapi stand-in's
    /// peer device described by the file named by NFCAPI_PEER.
    /// </summary>
    public class P2PTests : IClassFixture<NfcTests.Manager>
    {
        [Fact]
        public void InitiatorIsToldOfThePeerAndExchangesData()
        {
            string received = null;
            var connected = new ManualResetEvent(false);
            var indicated = new ManualResetEvent(false);
            var transmitted = new ManualResetEvent(false);
            var disconnected = new ManualResetEvent(false);
            // The "send" line carries BitConverter's dash-separated hex of "Hello", and the peer's
            // message decodes back to that text in OnDataIndication.
            WithPeer("uid 01FE0A0B0C0D0E0F\nsend " + BitConverter.ToString(Encoding.ASCII.GetBytes("Hello")) + "\n", (provider, detected, peer) =>
            {
                // While an initiator listener runs, asking for a target is expected to throw
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => NfcDiscoveryManager.StartP2PTarget());
                // The detected UID must equal the eight bytes written on the uid line.
                Assert.Equal(new byte[] { 0x01, 0xFE, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F }, detected.UID.Uid);

                var connection = provider.CreateConnection();
                // All handlers are attached before Connect, so no event raised during the connect
                // is missed.
                connection.OnConnected += (s, a) => connected.Set();
                connection.OnDataIndication += (s, a) => { received = Encoding.ASCII.GetString(a.Data, 0, a.Size); indicated.Set(); };
                connection.OnDataTransmitted += (s, a) => transmitted.Set();
                connection.OnDisconnected += (s, a) => disconnected.Set();
                connection.Connect(1, 128, 0x10, 0x20, false);
                Assert.True(connected.WaitOne(10000), "not connected");
                connection.Transmit(Encoding.ASCII.GetBytes("Hi"));
                // && short-circuits, so if the transmission report times out, the indication is
                // not waited for.
                Assert.True(transmitted.WaitOne(10000) && indicated.WaitOne(10000), "no data exchanged");
                connection.DataResponse();
                Assert.Equal("Hello", received);
                // "Hi" in ASCII is 0x48 0x69, so the peer records the single undashed line "4869".
                Assert.Equal(new[] { "4869" }, File.ReadAllLines(peer + ".out"));
                connection.Disconnect(0);
                Assert.True(disconnected.WaitOne(10000), "not disconnected");
            });
        }

        [Fact]
        public void FailedConnectOrFrameIsReportedAndSentFramesAreMatchedAndReused()
        {
            NfcP2PEventArgs first = null, second = null;
            int firstSize = 0;
            var failed = new ManualResetEvent(false);
            var connected = new ManualResetEvent(false);
            // AutoResetEvent lets each WaitOne consume one signal, so the same event counts
            // successive indications and transmissions.
            var indicated = new AutoResetEvent(false);
            var transmitted = new AutoResetEvent(false);
            WithPeer("uid 01FE0A0B0C0D0E0F\nsend 41\nsend 42\n", (provider, detected, peer) =>
            {
                var connection = provider.CreateConnection();
                connection.OnConnectFailed += (s, a) => failed.Set();
                connection.OnConnected += (s, a) => connected.Set();
                connection.OnDataIndication += (s, a) => indicated.Set();
                connection.OnDataTransmitted += (s, a) =>
                {
                    if (first == null) { first = a; firstSize = a.Size; } else second = a;
                    transmitted.Set();
                };
                // the peer has left the field: the connect fails
                File.Move(peer, peer + ".away");
                connection.Connect(1, 128, 0x10, 0x20, false);
                Assert.True(failed.WaitOne(10000), "connect failure not reported");
                // After the failed connect the state is back to idle, which lets the same
                // connection connect again.
                Assert.Equal(P2PState.idle, connection.State);

                File.Move(peer + ".away", peer);
                connection.Connect();
                Assert.True(connected.WaitOne(10000) && indicated.WaitOne(10000), "not connected");
                // a frame the peer cannot take is refused; the next one sent is reported as itself
                Directory.CreateDirectory(peer + ".out");
                Assert.ThrowsAny<Exception>(() => connection.Transmit(Encoding.ASCII.GetBytes("Hello!")));
                Directory.Delete(peer + ".out");
                connection.Transmit(Encoding.ASCII.GetBytes("Hi"));
                Assert.True(transmitted.WaitOne(10000), "not transmitted");
                // A size of 2 shows that the reported frame is "Hi" and not the refused six-byte
                // "Hello!".
                Assert.Equal(2, firstSize);
                // the peer's next message comes after the report of the sent frame has been handled
                connection.DataResponse();
                Assert.True(indicated.WaitOne(10000), "no second message");
                connection.Transmit(Encoding.ASCII.GetBytes("Ho"));
                Assert.True(transmitted.WaitOne(10000), "not transmitted");
                Assert.Same(first, second);
                // The refused frame is absent; only the two accepted frames are recorded, in
                // order.
                Assert.Equal(new[] { "4869", "486F" }, File.ReadAllLines(peer + ".out"));
                connection.Disconnect(0);
            });
        }

        /// <summary>
        /// Runs test(provider, detection, peer file) once a P2P initiator has found the peer device
        /// that lines describe.
        /// </summary>
        static void WithPeer(string lines, Action<NfcapiProvider, NfcTagEventArgs, string> test)
        {
            var peer = Path.GetTempFileName();
            File.WriteAllText(peer, lines);
            NfcapiProvider provider = null;
            NfcTagEventArgs detected = null;
            var seen = new ManualResetEvent(false);
            NfcP2PHandler onPeer = (s, a) => { provider = (NfcapiProvider)s; detected = a; seen.Set(); };
            // The handler is subscribed and NFCAPI_PEER set before the initiator starts, so the
            // detection cannot slip by.
            NfcDiscoveryManager.OnP2pPeerDetected += onPeer;
            Environment.SetEnvironmentVariable("NFCAPI_PEER", peer);
            // listener stays null unless StartP2PInitiator returns, so finally frees only a
            // listener that was started.
            IP2PListener listener = null;
            try
            {
                listener = NfcDiscoveryManager.StartP2PInitiator();
                Assert.True(seen.WaitOne(10000), "no peer detected");
                test(provider, detected, peer);
            }
            finally
            {
                Environment.SetEnvironmentVariable("NFCAPI_PEER", null);
                NfcDiscoveryManager.OnP2pPeerDetected -= onPeer;
                if (listener != null)
                    NfcDiscoveryManager.FreeListener(listener);
                // File.Delete does not throw for a missing file, so the .away and .out paths are
                // deleted whether or not the test made them.
                File.Delete(peer);
                File.Delete(peer + ".away");
                File.Delete(peer + ".out");
            }
        }
    }
}
