// The data-only network and the rules under every job: the relay protocol's byte form,
// SendData's argument checks and the peers' role negotiation.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Braterel.Awrtc.Base;
using Braterel.Awrtc.Native;
using Xunit;
using static Braterel.Awrtc.Tests.CallTest;

namespace Braterel.Awrtc.Tests
{
    /// <summary>
    /// PumpNetworks updates each network and leaves its events in the list paired with it, and the
    /// tests read those lists directly.
    /// </summary>
    public class NetworkTests
    {
        static bool Has(List<NetworkEvent> events, NetEventType type)
        {
            return events.Any(e => e.Type == type);
        }

        [Fact]
        public void BasicNetworkConnectsSendsAndDisconnects()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                IWebRtcNetwork server = factory.CreateBasicNetwork(new NetworkConfig());
#pragma warning disable CS0618
                IWebRtcNetwork client = factory.CreateBasicNetwork("");
#pragma warning restore CS0618
                var s = new List<NetworkEvent>();
                var c = new List<NetworkEvent>();
                var all = new Dictionary<INetwork, List<NetworkEvent>> { { server, s }, { client, c } };
                server.StartServer("basic-network");
                PumpNetworks(() => Has(s, NetEventType.ServerInitialized), all);
                ConnectionId toServer = client.Connect("basic-network");
                PumpNetworks(() => Has(s, NetEventType.NewConnection) && Has(c, NetEventType.NewConnection), all);
                // The id the client got back from Connect is the same one its NewConnection event
                // carries.
                Assert.Equal(toServer, c.Single(e => e.Type == NetEventType.NewConnection).ConnectionId);
                ConnectionId toClient = s.Single(e => e.Type == NetEventType.NewConnection).ConnectionId;

                // Offset 1 and length 2 pick the bytes 1, 2 out of 9, 1, 2, 9, and the server must
                // read back exactly those.
                Assert.True(client.SendData(toServer, new byte[] { 9, 1, 2, 9 }, 1, 2, true));
                Assert.True(server.SendData(toClient, new byte[] { 7 }, 0, 1, false));
                Assert.True(client.GetBufferedAmount(toServer, true) >= 0);
                // An id that no connection has gives -1 rather than an exception.
                Assert.Equal(-1, client.GetBufferedAmount(new ConnectionId(999), true));
                PumpNetworks(() => Has(s, NetEventType.ReliableMessageReceived) && Has(c, NetEventType.UnreliableMessageReceived), all);
                MessageDataBuffer got = s.Single(e => e.Type == NetEventType.ReliableMessageReceived).MessageData;
                // Received data is a view into a larger buffer: the content starts at Offset and
                // spans ContentLength bytes.
                Assert.Equal(new byte[] { 1, 2 }, got.Buffer.Skip(got.Offset).Take(got.ContentLength));

                // the rules SendData checks before a message reaches a peer
                Assert.False(client.SendData(toServer, null, 0, 1, true));
                // Offset 2 on a 2-byte array starts past the last byte.
                Assert.False(client.SendData(toServer, new byte[2], 2, 1, true));
                // Offset 1 plus length 2 needs 3 bytes, one more than the array holds.
                Assert.False(client.SendData(toServer, new byte[2], 1, 2, true));
                // Valid bytes sent to an unknown connection are refused as well.
                Assert.False(client.SendData(new ConnectionId(999), new byte[2], 0, 2, true));

                client.Disconnect(toServer);
                // A disconnect started by the client is reported on both sides.
                PumpNetworks(() => Has(s, NetEventType.Disconnected) && Has(c, NetEventType.Disconnected), all);
                NetworkEvent peeked;
                // PumpNetworks drained the queue after every update, so nothing is left for the
                // server to peek.
                Assert.False(server.Peek(out peeked));
            }
        }

        [Fact]
        public void NetworkEventKeepsItsContentThroughItsByteForm()
        {
            // The info text holds a non-ASCII character, so the round trip has to keep its
            // encoding.
            var text = NetworkEvent.FromByteArray(NetworkEvent.ToByteArray(new NetworkEvent(NetEventType.ServerInitialized, ConnectionId.INVALID, "address ü")));
            Assert.Equal(NetEventType.ServerInitialized, text.Type);
            Assert.Equal(ConnectionId.INVALID, text.ConnectionId);
            Assert.Equal("address ü", text.Info);

            // The source content starts at offset 1, so only 5, 6 count, and the decoded event
            // must hold just those two bytes from its own offset.
            var data = NetworkEvent.FromByteArray(NetworkEvent.ToByteArray(new NetworkEvent(NetEventType.ReliableMessageReceived, new ConnectionId(16384), new ByteArrayBuffer(new byte[] { 0, 5, 6 }, 1, 2))));
            Assert.Equal(16384, data.ConnectionId.id);
            Assert.Equal(new byte[] { 5, 6 }, data.MessageData.Buffer.Skip(data.MessageData.Offset).Take(data.MessageData.ContentLength));

            var bare = NetworkEvent.FromByteArray(NetworkEvent.ToByteArray(new NetworkEvent(NetEventType.Disconnected, new ConnectionId(3))));
            // An event made with neither info nor data decodes with both left null.
            Assert.Null(bare.Info);
            Assert.Null(bare.MessageData);

            Assert.True(NetworkEvent.IsMetaEvent(new byte[] { 202 }));
            // An ordinary encoded event is not taken for a meta event.
            Assert.False(NetworkEvent.IsMetaEvent(NetworkEvent.ToByteArray(bare)));
        }

        [Fact]
        public void RoleNegotiationLetsExactlyOneSideStartAndConnects()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                // PeerConfig compares by value, so a copy from its copy constructor equals the
                // original.
                var configA = new PeerConfig(new SLogger("a"), 1, 0);
                Assert.Equal(configA, new PeerConfig(configA));
                IDataPeer a = factory.CreateDataPeer(new PeerConfig(configA));
                IDataPeer b = factory.CreateDataPeer(new PeerConfig(new SLogger("b"), 2, 0));
                // Both sides call NegotiateSignaling, and the test expects them to settle between
                // themselves which one starts, then connect.
                a.NegotiateSignaling();
                b.NegotiateSignaling();
                var watch = Stopwatch.StartNew();
                // The loop stops when both peers are Connected or 10 s have passed, and the
                // asserts below tell which happened.
                while (watch.ElapsedMilliseconds < 10000 && (a.ConnectionState != PeerConnectionState.Connected || b.ConnectionState != PeerConnectionState.Connected))
                {
                    string msg;
                    a.Update();
                    b.Update();
                    // Signaling messages are carried by hand from each peer's outgoing queue into
                    // the other peer, in both directions on every turn.
                    while (a.DequeueSignalingMessage(out msg))
                        b.AddSignalingMessage(msg);
                    while (b.DequeueSignalingMessage(out msg))
                        a.AddSignalingMessage(msg);
                    Thread.Sleep(10);
                }
                Assert.Equal(PeerConnectionState.Connected, a.ConnectionState);
                Assert.Equal(PeerConnectionState.Connected, b.ConnectionState);

                // once the other side is gone and a's native peer is cleaned up, sending fails
                b.Dispose();
                // Restarting the stopwatch gives the close a fresh 10 s limit.
                watch.Restart();
                while (watch.ElapsedMilliseconds < 10000 && a.ConnectionState != PeerConnectionState.Closed)
                {
                    a.Update();
                    Thread.Sleep(10);
                }
                Assert.Equal(PeerConnectionState.Closed, a.ConnectionState);
                // A closed peer refuses to send and reports -1 buffered bytes.
                Assert.False(a.SendData(new byte[] { 1 }, 0, 1, true));
                Assert.Equal(-1, a.GetBufferedAmount(true));
                // a is disposed before the factory that the using block disposes.
                a.Dispose();
            }
        }
    }
}
