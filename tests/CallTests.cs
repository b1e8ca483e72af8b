// The call jobs over in-process signaling (LocalNetwork) and the native stand-in: two calls in one
// process, pumped from the test's thread as an app pumps them.
using System;
using System.Linq;
using Braterel.Awrtc.Base;
using Braterel.Awrtc.Native;
using Xunit;
using static Braterel.Awrtc.Tests.CallTest;

namespace Braterel.Awrtc.Tests
{
    /// <summary>
    /// The assembly attribute in the helper runs the tests one at a time, so a test can set a
    /// static switch such as AWebRtcPeer.sDebugIgnoreTypHost and reset it without disturbing
    /// another test.
    /// </summary>
    public class CallTests
    {
        /// <summary>
        /// A default NetworkConfig that the tests only read, shared by every call that needs no
        /// special settings.
        /// </summary>
        static readonly NetworkConfig Local = new NetworkConfig();

        static Peer[] Connect(NativeAwrtcFactory factory, string address)
        {
            Peer a = Open(factory, Local);
            Peer b = Open(factory, Local);
            a.Call.Listen(address);
            // b calls only after a reports WaitForIncomingCall, because a call to an address
            // nobody listens on ends in ConnectionFailed, as the "nobody" call in the next test
            // shows.
            Pump(() => a.Has(CallEventType.WaitForIncomingCall), 5000, a);
            b.Call.Call(address);
            // Each Pump with a condition asserts it, so a connection that takes more than 10 s
            // fails the test here.
            Pump(() => a.Has(CallEventType.CallAccepted) && b.Has(CallEventType.CallAccepted), 10000, a, b);
            return new[] { a, b };
        }

        [Fact]
        public void FactoryStartsAndDisposesItsCalls()
        {
            var factory = new NativeAwrtcFactory();
            Assert.True(factory.IsInitialized);
            Assert.NotEmpty(NativeAwrtcFactory.GetVersion());
            Assert.NotEmpty(NativeAwrtcFactory.GetWrapperVersion());
            Assert.NotEmpty(NativeAwrtcFactory.GetWebRtcVersion());
            bool lastDisposed = false;
            factory.LastCallDisposed += () => lastDisposed = true;
            var call = (AWebRtcCall)factory.CreateCall(Local);
            // Disposing the factory disposes the call it made and raises LastCallDisposed; the
            // handler only sets a flag for the check below.
            factory.Dispose();
            Assert.True(call.IsDisposed);
            Assert.True(lastDisposed);
        }

        [Fact]
        public void ListenCallAndTheirFailures()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                Peer a = Open(factory, Local);
                Peer inUse = Open(factory, Local);
                Peer unknown = Open(factory, Local);
                a.Call.Listen("listen-call");
                Pump(() => a.Has(CallEventType.WaitForIncomingCall), 5000, a);
                Assert.Equal("listen-call", a.First<WaitForIncomingCallEventArgs>().Address);
                // A second Listen on an address already in use gives ListeningFailed rather than
                // an exception.
                inUse.Call.Listen("listen-call");
                unknown.Call.Call("nobody");
                Pump(() => inUse.Has(CallEventType.ListeningFailed) && unknown.Has(CallEventType.ConnectionFailed), 5000, inUse, unknown);

                Peer b = Open(factory, Local);
                b.Call.Call("listen-call");
                Pump(() => a.Has(CallEventType.CallAccepted) && b.Has(CallEventType.CallAccepted), 10000, a, b);
                // Calling again on a call that is already connected throws instead of raising an
                // event.
                Assert.Throws<InvalidOperationException>(() => b.Call.Call("listen-call"));
            }
        }

        [Fact]
        public void DirectConnectionThatFailsGivesConnectionFailed()
        {
            // The flag is static and read by every call, so the finally block resets it even when
            // an assertion fails.
            AWebRtcPeer.sDebugIgnoreTypHost = true;
            try
            {
                using (var factory = new NativeAwrtcFactory())
                {
                    // The 1000 ms peer timeout lets the failure arrive well inside the 10 s pump.
                    var config = new CommonNetworkConfig { PeerConnectionTimeout = 1000 };
                    Peer a = Open(factory, config);
                    Peer b = Open(factory, config);
                    a.Call.Listen("direct-fail");
                    b.Call.Call("direct-fail");
                    Pump(() => b.Has(CallEventType.ConnectionFailed), 10000, a, b);
                    Assert.False(b.Has(CallEventType.CallAccepted));
                }
            }
            finally
            {
                AWebRtcPeer.sDebugIgnoreTypHost = false;
            }
        }

        [Fact]
        public void MessagesArriveWithContentAndFlag()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                Peer[] ab = Connect(factory, "messages");
                Peer a = ab[0], b = ab[1];
                // b's CallAccepted carries the id of b's connection to a, which addresses a single
                // peer below.
                ConnectionId toA = b.First<CallAcceptedEventArgs>().ConnectionId;
                b.Call.Send("reliable text");
                b.Call.Send("unreliable text", false);
                b.Call.Send(new byte[] { 1, 2, 3 }, true);
                b.Call.Send(new byte[] { 4, 5 }, false);
                // Sending to a known id returns true, while an empty byte array returns false and,
                // as the later check shows, never reaches a.
                Assert.True(b.Call.Send("to one", true, toA));
                Assert.False(b.Call.Send(new byte[0], true, toA));
                Pump(() => a.Events.Count(e => e.Type == CallEventType.Message) == 3 && a.Has(CallEventType.DataMessage, 2), 5000, a, b);

                // ToDictionary throws on a duplicate key, so each text must arrive exactly once;
                // Send without a flag counts as reliable.
                var texts = a.Events.OfType<MessageEventArgs>().ToDictionary(m => m.Content, m => m.Reliable);
                Assert.True(texts["reliable text"]);
                Assert.False(texts["unreliable text"]);
                Assert.True(texts["to one"]);
                var data = a.Events.OfType<DataMessageEventArgs>().ToArray();
                Assert.Equal(new byte[] { 1, 2, 3 }, data.Single(d => d.Reliable).Content);
                Assert.Equal(new byte[] { 4, 5 }, data.Single(d => !d.Reliable).Content);
                // Another 200 ms with no condition gives a late empty message time to show up, and
                // the count must still be two.
                Pump(null, 200, a, b);
                Assert.Equal(2, a.Events.Count(e => e.Type == CallEventType.DataMessage));
            }
        }

        [Fact]
        public void HangUpEndsTheOtherSide()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                Peer[] ab = Connect(factory, "hang-up");
                // Disposing one side is enough to hang up, and a sees CallEnded.
                ab[1].Call.Dispose();
                Pump(() => ab[0].Has(CallEventType.CallEnded), 5000, ab[0]);
            }
        }

        [Fact]
        public void CallsShareAGivenSignalingNetwork()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                var signaling = new LocalNetwork();
                // a signals over the given LocalNetwork while b builds its own from the config,
                // and b must still reach the address a registered.
                Peer a = Open(factory, Local, signaling);
                Peer b = Open(factory, Local);
                a.Call.Listen("shared-signaling");
                Pump(() => a.Has(CallEventType.WaitForIncomingCall), 5000, a);
                b.Call.Call("shared-signaling");
                Pump(() => a.Has(CallEventType.CallAccepted) && b.Has(CallEventType.CallAccepted), 10000, a, b);
                // This message goes from the listener to the caller, the reverse of the message
                // test.
                a.Call.Send("over the shared network");
                Pump(() => b.HasMessage("over the shared network"), 5000, a, b);
            }
        }
    }
}
