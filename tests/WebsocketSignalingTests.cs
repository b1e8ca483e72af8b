// J13 websocket signaling and J10 conferences, through the relay stand-in run in-process on a
// free loopback port.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Braterel.Awrtc.Base;
using Braterel.Awrtc.Native;
using Braterel.Awrtc.Stubs;
using Xunit;

namespace Braterel.Awrtc.Tests
{
    public class WebsocketSignalingTests
    {
        class Peer
        {
            public ICall Call;
            public List<CallEventArgs> Events = new List<CallEventArgs>();

            public bool Has(CallEventType type, int count = 1)
            {
                return Events.Count(e => e.Type == type) >= count;
            }

            public bool HasMessage(string text)
            {
                return Events.OfType<MessageEventArgs>().Any(m => m.Content == text);
            }
        }

        static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "ws://127.0.0.1:" + port;
        }

        static Peer Open(NativeAwrtcFactory factory, NetworkConfig config, IBasicNetwork signaling = null)
        {
            var peer = new Peer();
            peer.Call = signaling == null ? factory.CreateCall(config) : factory.CreateCall(config, signaling);
            peer.Call.CallEvent += (sender, e) => peer.Events.Add(e);
            peer.Call.Configure(MediaConfig.DefaultOff);
            return peer;
        }

        /// <summary>
        /// Updates the peers every 10 ms until done() holds (asserted) or, with no done, for ms.
        /// </summary>
        static void Pump(Func<bool> done, int ms, params Peer[] peers)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms && (done == null || done() == false))
            {
                foreach (Peer peer in peers)
                {
                    peer.Call.Update();
                }
                Thread.Sleep(10);
            }
            if (done != null)
            {
                Assert.True(done());
            }
        }

        [Fact]
        public void J13_CallsFindEachOtherThroughTheRelay()
        {
            string url = FreeUrl();
            var relay = new SignalingServer(url);
            relay.Start();
            try
            {
                using (var factory = new NativeAwrtcFactory())
                {
                    var config = new NetworkConfig { SignalingUrl = url };
                    var heartbeat = new Configuration();
                    heartbeat.Heartbeat = 1;
                    Peer a = Open(factory, config, new WebsocketNetwork(url, heartbeat));
                    Peer b = Open(factory, config);
                    Peer c = Open(factory, config);
                    a.Call.Listen("j13");
                    c.Call.Call("nobody-listens");
                    Pump(() => a.Has(CallEventType.WaitForIncomingCall) && c.Has(CallEventType.ConnectionFailed), 10000, a, b, c);

                    // Unanswered heartbeats would close a's socket after 2 s and end its listening.
                    Pump(null, 3500, a, b, c);
                    Assert.False(a.Has(CallEventType.ListeningFailed));

                    b.Call.Call("j13");
                    Pump(() => a.Has(CallEventType.CallAccepted) && b.Has(CallEventType.CallAccepted), 10000, a, b, c);
                    a.Call.Send("from a");
                    b.Call.Send("from b");
                    Pump(() => a.HasMessage("from b") && b.HasMessage("from a"), 10000, a, b, c);
                    b.Call.Dispose();
                    Pump(() => a.Has(CallEventType.CallEnded), 10000, a, c);

                    // c is Configured again after its failed call; its listening ends with the relay.
                    c.Call.Listen("j13-stop");
                    Pump(() => c.Has(CallEventType.WaitForIncomingCall), 10000, c);
                    relay.Stop();
                    Pump(() => c.Has(CallEventType.ListeningFailed), 10000, c);
                }
            }
            finally
            {
                relay.Stop();
            }
        }

        [Fact]
        public void J10_ConferenceOnSharedAddress()
        {
            string url = FreeUrl();
            var relay = new SignalingServer(url);
            relay.Start();
            try
            {
                using (var factory = new NativeAwrtcFactory())
                {
                    var config = new NetworkConfig { SignalingUrl = url + "/shared", IsConference = true };
                    Peer[] peers = { Open(factory, config), Open(factory, config), Open(factory, config) };
                    foreach (Peer peer in peers)
                    {
                        peer.Call.Listen("j10");
                    }
                    Pump(() => peers.All(p => p.Has(CallEventType.CallAccepted, 2)), 15000, peers);
                    peers[0].Call.Send("to all");
                    Pump(() => peers[1].HasMessage("to all") && peers[2].HasMessage("to all"), 10000, peers);
                }
            }
            finally
            {
                relay.Stop();
            }
        }
    }
}
