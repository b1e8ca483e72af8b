// Shared helpers of the tests: a call with the events it raised, and a pump that updates calls
// from the test's thread, the way an app does, until a condition holds or a deadline passes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Braterel.Awrtc.Base;
using Braterel.Awrtc.Native;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Braterel.Awrtc.Tests
{
    public class Peer
    {
        public ICall Call;
        public List<CallEventArgs> Events = new List<CallEventArgs>();

        public bool Has(CallEventType type, int count = 1)
        {
            return Events.Count(e => e.Type == type) >= count;
        }

        public T First<T>() where T : CallEventArgs
        {
            return Events.OfType<T>().First();
        }

        public bool HasMessage(string text)
        {
            return Events.OfType<MessageEventArgs>().Any(m => m.Content == text);
        }
    }

    public static class CallTest
    {
        public static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "ws://127.0.0.1:" + port;
        }

        /// <summary>
        /// A call that records its events, configured with the given media or without any.
        /// </summary>
        public static Peer Open(NativeAwrtcFactory factory, NetworkConfig config, IBasicNetwork signaling = null, MediaConfig media = null)
        {
            var peer = new Peer();
            peer.Call = signaling == null ? factory.CreateCall(config) : factory.CreateCall(config, signaling);
            peer.Call.CallEvent += (sender, e) => peer.Events.Add(e);
            peer.Call.Configure(media ?? MediaConfig.DefaultOff);
            return peer;
        }

        /// <summary>
        /// Updates the peers every 10 ms until done() holds (asserted) or, with no done, for ms.
        /// </summary>
        public static void Pump(Func<bool> done, int ms, params Peer[] peers)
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

        /// <summary>
        /// Updates the networks until done() holds (asserted), collecting their events.
        /// </summary>
        public static void PumpNetworks(Func<bool> done, Dictionary<INetwork, List<NetworkEvent>> events)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000 && done() == false)
            {
                foreach (var pair in events)
                {
                    pair.Key.Update();
                    NetworkEvent evt;
                    while (pair.Key.Dequeue(out evt))
                    {
                        pair.Value.Add(evt);
                    }
                    pair.Key.Flush();
                }
                Thread.Sleep(10);
            }
            Assert.True(done());
        }
    }
}
