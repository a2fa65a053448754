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
            var peer = Path.GetTempFileName();
            File.WriteAllText(peer, "uid 01FE0A0B0C0D0E0F\nsend " + BitConverter.ToString(Encoding.ASCII.GetBytes("Hello")) + "\n");
            NfcapiProvider provider = null;
            NfcTagEventArgs detected = null;
            string received = null;
            var seen = new ManualResetEvent(false);
            var connected = new ManualResetEvent(false);
            var indicated = new ManualResetEvent(false);
            var transmitted = new ManualResetEvent(false);
            var disconnected = new ManualResetEvent(false);
            NfcP2PHandler onPeer = (s, a) => { provider = (NfcapiProvider)s; detected = a; seen.Set(); };
            NfcDiscoveryManager.OnP2pPeerDetected += onPeer;
            Environment.SetEnvironmentVariable("NFCAPI_PEER", peer);
            IP2PListener listener = null;
            try
            {
                listener = NfcDiscoveryManager.StartP2PInitiator();
                Assert.Throws<InvalidOperationException>(() => NfcDiscoveryManager.StartP2PTarget());
                Assert.True(seen.WaitOne(10000), "no peer detected");
                Assert.Equal(new byte[] { 0x01, 0xFE, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F }, detected.UID.Uid);

                var connection = provider.CreateConnection();
                connection.OnConnected += (s, a) => connected.Set();
                connection.OnDataIndication += (s, a) => { received = Encoding.ASCII.GetString(a.Data, 0, a.Size); indicated.Set(); };
                connection.OnDataTransmitted += (s, a) => transmitted.Set();
                connection.OnDisconnected += (s, a) => disconnected.Set();
                connection.Connect(1, 128, 0x10, 0x20, false);
                Assert.True(connected.WaitOne(10000), "not connected");
                connection.Transmit(Encoding.ASCII.GetBytes("Hi"));
                Assert.True(transmitted.WaitOne(10000) && indicated.WaitOne(10000), "no data exchanged");
                connection.DataResponse();
                Assert.Equal("Hello", received);
                Assert.Equal(new[] { "4869" }, File.ReadAllLines(peer + ".out"));
                connection.Disconnect(0);
                Assert.True(disconnected.WaitOne(10000), "not disconnected");
            }
            finally
            {
                Environment.SetEnvironmentVariable("NFCAPI_PEER", null);
                NfcDiscoveryManager.OnP2pPeerDetected -= onPeer;
                if (listener != null)
                    NfcDiscoveryManager.FreeListener(listener);
                File.Delete(peer);
                File.Delete(peer + ".out");
            }
        }
    }
}
