// Websocket signaling and conferences, through the relay stand-in run in-process on a
// free loopback port.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Braterel.Awrtc.Base;
using Braterel.Awrtc.Native;
using Braterel.Awrtc.Stubs;
using Xunit;

namespace Braterel.Awrtc.Tests
{
    public class WebsocketSignalingTests
    {
        [Fact]
        public void CallsFindEachOtherThroughTheRelay()
        {
            // The relay listens on the loopback address from FreeUrl, and every peer's
            // NetworkConfig points at that same URL, so it must be started before any peer is
            // opened.
            string url = CallTest.FreeUrl();
            var relay = new SignalingServer(url);
            relay.Start();
            try
            {
                using (var factory = new NativeAwrtcFactory())
                {
                    var config = new NetworkConfig { SignalingUrl = url };
                    var heartbeat = new Configuration();
                    heartbeat.Heartbeat = 1;
                    // Only a gets the one-second heartbeat configuration; b and c use the default
                    // network that Open builds from config.
                    Peer a = CallTest.Open(factory, config, new WebsocketNetwork(url, heartbeat));
                    Peer b = CallTest.Open(factory, config);
                    Peer c = CallTest.Open(factory, config);
                    a.Call.Listen("relay");
                    // No peer listens on this address, so c's call is expected to end in
                    // ConnectionFailed rather than wait.
                    c.Call.Call("nobody-listens");
                    // Pump keeps updating the listed peers until the condition holds or the
                    // millisecond limit passes.
                    CallTest.Pump(() => a.Has(CallEventType.WaitForIncomingCall) && c.Has(CallEventType.ConnectionFailed), 10000, a, b, c);

                    // Unanswered heartbeats would close a's socket after 2 s and end its listening.
                    CallTest.Pump(null, 3500, a, b, c);
                    // A ListeningFailed here would mean the relay let a's heartbeats go unanswered
                    // and a's socket was closed.
                    Assert.False(a.Has(CallEventType.ListeningFailed));

                    b.Call.Call("relay");
                    CallTest.Pump(() => a.Has(CallEventType.CallAccepted) && b.Has(CallEventType.CallAccepted), 10000, a, b, c);
                    a.Call.Send("from a");
                    b.Call.Send("from b");
                    CallTest.Pump(() => a.HasMessage("from b") && b.HasMessage("from a"), 10000, a, b, c);
                    b.Call.Dispose();
                    // b is left out of the pump here because it was just disposed.
                    CallTest.Pump(() => a.Has(CallEventType.CallEnded), 10000, a, c);

                    // c is Configured again after its failed call; its listening ends with the relay.
                    c.Call.Listen("relay-stop");
                    CallTest.Pump(() => c.Has(CallEventType.WaitForIncomingCall), 10000, c);
                    relay.Stop();
                    CallTest.Pump(() => c.Has(CallEventType.ListeningFailed), 10000, c);
                }
            }
            finally
            {
                // Stopping again in finally shuts the relay down even when an assertion or a Pump
                // timeout throws midway.
                relay.Stop();
            }
        }

        /// <summary>
        /// A socket that opens at once as a version 2 relay and answers heartbeats only while
        /// Answer is set; it answers nothing else.
        /// </summary>
        class HeartbeatSocket : IWebsocketClient
        {
            /// <summary>
            /// Static, so it is shared by every socket; the test flips it between two StartServer
            /// calls and so changes the behaviour of both the old and the new socket.
            /// </summary>
            public static bool Answer;
            public event OnOpenCallback OnOpen;
            public event OnMessageCallback OnMessage;
            /// <summary>
            /// These accessors drop every handler, so close, error and text events can never reach
            /// the network.
            /// </summary>
            public event OnCloseCallback OnClose { add { } remove { } }
            public event OnErrorCallback OnError { add { } remove { } }
            public event OnTextMessageCallback OnTextMessage { add { } remove { } }
            public WebsocketReadyState ReadyState { get { return WebsocketReadyState.OPEN; } }

            public void Connect(string url)
            {
                // Both events are raised synchronously inside Connect and without a null check, so
                // the network must subscribe OnOpen and OnMessage before it calls Connect.
                OnOpen(this);
                OnMessage(this, new byte[] { 201, 2 });
            }

            public void Send(byte[] data)
            {
                // Only a sent message whose first byte is 202 gets a reply, and the reply is that
                // single byte.
                if (data[0] == 202 && Answer)
                    OnMessage(this, new byte[] { 202 });
            }

            public bool IsAlive() { return true; }
            public void Send(string data) { }
            public void Dispose() { }
        }

        class HeartbeatSocketFactory : AWebsocketFactory
        {
            /// <summary>
            /// Each StartServer gets a fresh socket, so the second attempt in the test does not
            /// reuse the first socket's state.
            /// </summary>
            public override IWebsocketClient Create() { return new HeartbeatSocket(); }
        }

        [Fact]
        public void HeartbeatTimeoutThenReconnectKeepsTheNewSocket()
        {
            AWebsocketFactory previous = AWebsocketFactory.DefaultFactory;
            // The default factory is process-wide; the finally block puts the previous one back so
            // other tests keep their sockets.
            AWebsocketFactory.SetDefault(new HeartbeatSocketFactory());
            try
            {
                var heartbeat = new Configuration();
                heartbeat.Heartbeat = 1;
                var network = new WebsocketNetwork("ws://relay", heartbeat);
                var events = new List<NetworkEvent>();
                var all = new Dictionary<INetwork, List<NetworkEvent>> { { network, events } };
                // With no heartbeat replies, the first server start is expected to end in
                // ServerInitFailed.
                HeartbeatSocket.Answer = false;
                network.StartServer("heartbeat");
                CallTest.PumpNetworks(() => events.Any(e => e.Type == NetEventType.ServerInitFailed), all);

                // the new socket's first heartbeat is sent, not taken for the old one's missing reply
                HeartbeatSocket.Answer = true;
                network.StartServer("heartbeat");
                var watch = Stopwatch.StartNew();
                // 2500 ms runs past the two-second heartbeat window, so a missed reply wrongly
                // charged to the new socket would show up within this pump.
                CallTest.PumpNetworks(() => watch.ElapsedMilliseconds > 2500, all);
                // The one allowed ServerInitFailed is the first attempt's; a second one would mean
                // the answered socket was dropped.
                Assert.Single(events, e => e.Type == NetEventType.ServerInitFailed);
                network.Dispose();
            }
            finally
            {
                AWebsocketFactory.SetDefault(previous);
            }
        }

        [Fact]
        public void ConferenceOnSharedAddress()
        {
            string url = CallTest.FreeUrl();
            var relay = new SignalingServer(url);
            relay.Start();
            try
            {
                using (var factory = new NativeAwrtcFactory())
                {
                    // The peers share one signaling URL with IsConference set, so all three listen
                    // on the same address.
                    var config = new NetworkConfig { SignalingUrl = url + "/shared", IsConference = true };
                    Peer[] peers = { CallTest.Open(factory, config), CallTest.Open(factory, config), CallTest.Open(factory, config) };
                    foreach (Peer peer in peers)
                    {
                        peer.Call.Listen("conference");
                    }
                    // With three peers, each one should report two CallAccepted events, one for
                    // each of the other two peers.
                    CallTest.Pump(() => peers.All(p => p.Has(CallEventType.CallAccepted, 2)), 15000, peers);
                    // A single Send from peer 0 has to reach both other peers.
                    peers[0].Call.Send("to all");
                    CallTest.Pump(() => peers[1].HasMessage("to all") && peers[2].HasMessage("to all"), 10000, peers);
                }
            }
            finally
            {
                relay.Stop();
            }
        }
    }
}
