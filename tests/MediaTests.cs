// The media jobs over in-process signaling (LocalNetwork) and the native stand-in: the native log,
// devices, custom video frames, media calls, stats and the media network used directly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using Braterel.Awrtc.Base;
using Braterel.Awrtc.Native;
using WebRtcCSharp;
using Xunit;
using static Braterel.Awrtc.Tests.CallTest;

namespace Braterel.Awrtc.Tests
{
    /// <summary>
    /// Most tests add their own devices to factory.VideoInput, push an image with UpdateFrame and
    /// compare what arrives with the bytes they pushed.
    /// </summary>
    public class MediaTests
    {
        /// <summary>
        /// The factory lists this video device before any device is added; ordinal sorting puts it
        /// ahead of lower-case names, since 'S' sorts before 'd'.
        /// </summary>
        const string Camera = "Stand-in camera";

        /// <summary>
        /// Open configures each call before Listen or Call runs; the listener's media goes to a and
        /// the caller's to b.
        /// </summary>
        static Peer[] Connect(NativeAwrtcFactory factory, string address, NetworkConfig config, MediaConfig listener, MediaConfig caller)
        {
            Peer a = Open(factory, config, null, listener);
            Peer b = Open(factory, config, null, caller);
            a.Call.Listen(address);
            Pump(() => a.Has(CallEventType.WaitForIncomingCall), 10000, a);
            b.Call.Call(address);
            Pump(() => a.Has(CallEventType.CallAccepted) && b.Has(CallEventType.CallAccepted), 10000, a, b);
            return new[] { a, b };
        }

        /// <summary>
        /// Audio stays off unless asked for, and Format sets how received frames are delivered,
        /// ABGR by default.
        /// </summary>
        static MediaConfig Video(string device, FramePixelFormat format = FramePixelFormat.ABGR, bool audio = false)
        {
            return new MediaConfig { Audio = audio, Video = true, VideoDeviceName = device, Format = format };
        }

        /// <summary>BGR bytes, all distinct.</summary>
        static byte[] Distinct(int width, int height)
        {
            // Each byte is 10 + 9·i, and since 9 and 256 share no factor no value repeats within
            // 256 bytes; a 4×2 image uses i = 0..23, giving 10 up to 217.
            return Enumerable.Range(0, width * height * 3).Select(i => (byte)(10 + i * 9)).ToArray();
        }

        static byte[] Solid(int width, int height, byte r, byte g, byte b)
        {
            // Each pixel is written B, G, R, so Solid(…, 200, 100, 50) gives the bytes 50, 100,
            // 200 for every pixel.
            return Enumerable.Range(0, width * height).SelectMany(i => new[] { b, g, r }).ToArray();
        }

        /// <summary>The R,G,B,A bytes an ABGR frame of the BGR image holds.</summary>
        static byte[] Rgba(byte[] bgr)
        {
            // Pixel p reads its three bytes from index p·3 and writes them reversed with an opaque
            // alpha, so 50, 100, 200 becomes 200, 100, 50, 255.
            return Enumerable.Range(0, bgr.Length / 3).SelectMany(p => new[] { bgr[p * 3 + 2], bgr[p * 3 + 1], bgr[p * 3], (byte)255 }).ToArray();
        }

        static IEnumerable<FrameUpdateEventArgs> Frames(Peer peer, bool local)
        {
            // A call's own local frames carry ConnectionId.INVALID, and any other id marks a frame
            // received over that connection.
            return peer.Events.OfType<FrameUpdateEventArgs>().Where(f => (f.ConnectionId == ConnectionId.INVALID) == local);
        }

        /// <summary>Copies the planes of each I420 frame the peer gets and frees the frame, as an app must.</summary>
        static List<(ConnectionId Id, int Width, byte[] Y, byte[] U, byte[] V)> Planes(Peer peer)
        {
            // The handler is added after Connect, so it collects only frames raised from then on;
            // Peer's own handler still records every event.
            var planes = new List<(ConnectionId, int, byte[], byte[], byte[])>();
            peer.Call.CallEvent += (sender, e) =>
            {
                var update = e as FrameUpdateEventArgs;
                // Events that are not frame updates, and frames that do not expose their planes in
                // memory, leave the list unchanged.
                var frame = update?.Frame as IDirectMemoryFrame;
                if (frame == null)
                    return;
                // The U and V planes have half as many rows, rounded up: a height of 4 gives 2
                // rows and a height of 5 gives 3.
                int chroma = (frame.Height + 1) / 2;
                planes.Add((update.ConnectionId, frame.Width, Copy(frame.GetIntPtrY(), frame.GetYStride() * frame.Height),
                    Copy(frame.GetIntPtrU(), frame.GetUStride() * chroma), Copy(frame.GetIntPtrV(), frame.GetVStride() * chroma)));
                // The planes are copied before Dispose because the pointers point into memory the
                // frame holds.
                frame.Dispose();
            };
            return planes;
        }

        static byte[] Copy(IntPtr plane, int length)
        {
            byte[] bytes = new byte[length];
            Marshal.Copy(plane, bytes, 0, length);
            return bytes;
        }

        [Fact]
        public void NativeLogGoesToSLogAndFollowsTheLevel()
        {
            // Console.Error and the native log level are process-wide, so both are saved here and
            // restored in finally for the tests that follow.
            TextWriter stderr = Console.Error;
            LoggingSeverity level = NativeAwrtcFactory.LogLevel;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                // Native lines from INFO up are forwarded to SLog, whose output the test catches
                // on the redirected standard error.
                NativeAwrtcFactory.SetNativeLogToSLog(LoggingSeverity.LS_INFO);
                NativeAwrtcFactory.SetNativeLogLevel(LoggingSeverity.LS_ERROR);
                using (var factory = new NativeAwrtcFactory())
                {
                    Connect(factory, "native-log", new NetworkConfig(), MediaConfig.DefaultOff, MediaConfig.DefaultOff);
                    string text = log.ToString();
                    // The forwarded factory line appears although the native level is LS_ERROR.
                    Assert.Contains("INFO native: (INFO) factory initialized", text);
                    Assert.Contains(" -> Connected", text);
                    // the native layer's own output follows SetNativeLogLevel
                    Assert.DoesNotContain("(native) (INFO)", text);
                    NativeAwrtcFactory.SetNativeLogLevel(LoggingSeverity.LS_INFO);
                    // With the level lowered to LS_INFO, selecting an audio input writes a native
                    // INFO line that now reaches the log.
                    factory.SelectAudioInputDevice(factory.GetAudioInputDevices()[0].Id);
                    Assert.Contains("(native) (INFO) selected audio input", log.ToString());
                }
                // turned off and on again, the lines reach SLog again
                NativeAwrtcFactory.SetNativeLogToSLog(LoggingSeverity.LS_NONE);
                NativeAwrtcFactory.SetNativeLogToSLog(LoggingSeverity.LS_INFO);
                // The buffer is emptied so the next check sees only lines written after forwarding
                // was turned back on.
                log.GetStringBuilder().Clear();
                new NativeAwrtcFactory().Dispose();
                Assert.Contains("INFO native: (INFO) factory initialized", log.ToString());
            }
            finally
            {
                NativeAwrtcFactory.SetNativeLogToSLog(LoggingSeverity.LS_NONE);
                NativeAwrtcFactory.SetNativeLogLevel(level);
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void DevicesAreListedAndSelectable()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                factory.VideoInput.AddDevice("device-a", 2, 2, 30);
                factory.VideoInput.AddDevice("device-b", 2, 2, 30);
                // Sorting ordinally makes the comparison independent of the order the factory
                // lists devices in.
                Assert.Equal(new[] { Camera, "device-a", "device-b" }, factory.GetVideoDevices().OrderBy(d => d, StringComparer.Ordinal));
                Assert.True(factory.CanSelectVideoDevice());
                MediaDevice[] inputs = factory.GetAudioInputDevices();
                MediaDevice[] outputs = factory.GetAudioOutputDevices();
                Assert.NotEmpty(inputs);
                Assert.NotEmpty(outputs);
                // Ids taken from the device lists can be selected, while an unknown id returns
                // false without throwing.
                Assert.True(factory.SelectAudioInputDevice(inputs[0].Id));
                Assert.True(factory.SelectAudioOutputDevice(outputs[0].Id));
                Assert.False(factory.SelectAudioInputDevice("no such device"));
                Assert.False(factory.SelectAudioOutputDevice("no such device"));
            }
        }

        [Fact]
        public void PushedFramesAreTheLocalAndRemoteFrames()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                byte[] image = Distinct(4, 2);
                factory.VideoInput.AddDevice("cam", 4, 2, 30);
                Assert.True(factory.VideoInput.UpdateFrame("cam", image, 4, 2, 0, false));
                Peer[] ab = Connect(factory, "pushed-frames", new NetworkConfig(), Video("cam"), MediaConfig.DefaultOff);
                // Both a's local frames and b's remote frames must show up within the 10 s the
                // pump asserts.
                Pump(() => Frames(ab[0], true).Any() && Frames(ab[1], false).Any(), 10000, ab);
                foreach (IFrame frame in new[] { Frames(ab[0], true).First().Frame, Frames(ab[1], false).First().Frame })
                {
                    Assert.Equal(FramePixelFormat.ABGR, frame.Format);
                    Assert.Equal(4, frame.Width);
                    Assert.Equal(2, frame.Height);
                    // Both frames must match the same bytes, so the image reaches b unchanged in
                    // size and color.
                    Assert.Equal(Rgba(image), frame.Buffer);
                }
                factory.VideoInput.RemoveDevice("cam");
                Assert.DoesNotContain("cam", factory.GetVideoDevices());
            }
        }

        [Fact]
        public void MediaCallGivesI420FramesTracksAndAudio()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                // A video device name that was never added makes configuration end in
                // ConfigurationFailed.
                Peer failing = Open(factory, new NetworkConfig(), null, Video("no such device"));
                Pump(() => failing.Has(CallEventType.ConfigurationFailed), 10000, failing);

                // a sends solid (200, 100, 50) video and audio, b audio only
                factory.VideoInput.AddDevice("media-call", 4, 4, 30);
                factory.VideoInput.UpdateFrame("media-call", Solid(4, 4, 200, 100, 50), 4, 4, 0, false);
                // b turns video off but leaves audio at its default, and the track checks below
                // show that b sends audio to a.
                Peer[] ab = Connect(factory, "media-call", new NetworkConfig(), Video("media-call", FramePixelFormat.I420, true), new MediaConfig { Video = false, Format = FramePixelFormat.I420 });
                Peer a = ab[0], b = ab[1];
                Assert.True(a.Has(CallEventType.ConfigurationComplete) && b.Has(CallEventType.ConfigurationComplete));
                var planes = Planes(b);
                ConnectionId toA = b.First<CallAcceptedEventArgs>().ConnectionId, toB = a.First<CallAcceptedEventArgs>().ConnectionId;
                // The wait ends only when b holds a video plane and at least one audio block from
                // a.
                Pump(() => planes.Any() && b.Events.OfType<AudioFramesEventArgs>().Any(f => f.ConnectionId == toA), 10000, a, b);

                // BT.601 limited range of (200, 100, 50): Y 123, U 91, V 175
                var frame = planes.First();
                Assert.Equal(toA, frame.Id);
                Assert.Equal(4, frame.Width);
                Assert.All(frame.Y, y => Assert.Equal(123, y));
                Assert.All(frame.U, u => Assert.Equal(91, u));
                Assert.All(frame.V, v => Assert.Equal(175, v));

                Assert.True(b.Call.HasVideoTrack(toA) && b.Call.HasAudioTrack(toA));
                Assert.False(a.Call.HasVideoTrack(toB));
                Assert.True(a.Call.HasAudioTrack(toB));
                b.Call.SetVolume(0.5, toA);

                Assert.False(a.Call.IsMute());
                a.Call.SetMute(true);
                Assert.True(a.Call.IsMute());
                // The first 200 ms let audio already on its way arrive, so the count taken next is
                // not raised by frames sent before the mute.
                Pump(null, 200, a, b);
                int heard = b.Events.Count(e => e.Type == CallEventType.AudioFrames);
                Pump(null, 300, a, b);
                // Once a is muted, no further audio block reaches b in the next 300 ms.
                Assert.Equal(heard, b.Events.Count(e => e.Type == CallEventType.AudioFrames));
            }
        }

        [Fact]
        public void ConfigureDuringACallSwitchesTheVideo()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                factory.VideoInput.AddDevice("red", 4, 4, 30);
                factory.VideoInput.UpdateFrame("red", Solid(4, 4, 255, 0, 0), 4, 4, 0, false);
                factory.VideoInput.AddDevice("blue", 6, 2, 30);
                factory.VideoInput.UpdateFrame("blue", Solid(6, 2, 0, 0, 255), 6, 2, 0, false);
                // Both flags are set so that Configure can switch a's video while the call stays
                // up.
                var config = new NetworkConfig { AllowRenegotiation = true, KeepSignalingAlive = true };
                Peer[] ab = Connect(factory, "switch-video", config, Video("red"), MediaConfig.DefaultOff);
                Pump(() => Frames(ab[1], false).Any(), 10000, ab);
                // The red device is 4 pixels wide and the blue one 6, so the width tells which
                // device b is seeing.
                Assert.Equal(4, Frames(ab[1], false).Last().Frame.Width);

                ab[0].Call.Configure(Video("blue"));
                // Last() never meets an empty sequence here, because the previous pump already
                // waited for a remote frame.
                Pump(() => Frames(ab[1], false).Last().Frame.Width == 6, 10000, ab);
                IFrame frame = Frames(ab[1], false).Last().Frame;
                Assert.Equal(2, frame.Height);
                // Blue is stored B, G, R as 255, 0, 0, and Rgba turns each pixel into 0, 0, 255,
                // 255.
                Assert.Equal(Rgba(Solid(6, 2, 0, 0, 255)), frame.Buffer);
                // The switch happens inside the running call, and b never sees it end.
                Assert.False(ab[1].Has(CallEventType.CallEnded));
            }
        }

        [Fact]
        public void RequestStatsGivesTheLinksReport()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                Peer[] ab = Connect(factory, "stats", new NetworkConfig(), MediaConfig.DefaultOff, MediaConfig.DefaultOff);
                Peer a = ab[0], b = ab[1];
                // A message is sent and received first so that the report's receive counters are
                // above zero.
                b.Call.Send("counted");
                Pump(() => a.HasMessage("counted"), 10000, a, b);
                ((NativeWebRtcCall)a.Call).RequestStats();
                Pump(() => a.Has(CallEventType.RtcEvent), 10000, a, b);

                var stats = Assert.IsType<StatsEvent>(a.First<RtcEventArgs>().Event);
                // The stats carry the id of the connection they describe, the same id a's
                // CallAccepted gave.
                Assert.Equal(a.First<CallAcceptedEventArgs>().ConnectionId, stats.ConnectionId);
                // Reports is JSON text whose top level holds the counters read below.
                JsonElement report = JsonDocument.Parse(stats.Reports).RootElement;
                Assert.True(report.GetProperty("messagesReceived").GetInt64() >= 1);
                Assert.True(report.GetProperty("bytesReceived").GetInt64() > 0);
                Pump(null, 100, a, b);
                // One request yields one RtcEvent, and another 100 ms of pumping adds none.
                Assert.Single(a.Events.OfType<RtcEventArgs>());
            }
        }

        [Fact]
        public void MediaNetworkUsedDirectlyGivesRemoteFrames()
        {
            using (var factory = new NativeAwrtcFactory())
            {
                byte[] image = Distinct(2, 2);
                factory.VideoInput.AddDevice("media-network", 2, 2, 30);
                factory.VideoInput.UpdateFrame("media-network", image, 2, 2, 0, false);
                IMediaNetwork server = factory.CreateMediaNetwork(new NetworkConfig());
#pragma warning disable CS0618
                IMediaNetwork client = factory.CreateMediaNetwork(new SignalingConfig(new LocalNetwork()), null);
#pragma warning restore CS0618
                var s = new List<NetworkEvent>();
                var c = new List<NetworkEvent>();
                var all = new Dictionary<INetwork, List<NetworkEvent>> { { server, s }, { client, c } };
                server.Configure(Video("media-network"));
                client.Configure(MediaConfig.DefaultOff);
                // The server starts only after both networks report a Successful configuration.
                PumpNetworks(() => server.GetConfigurationState() == MediaConfigurationState.Successful
                    && client.GetConfigurationState() == MediaConfigurationState.Successful, all);

                server.StartServer("media-network");
                PumpNetworks(() => s.Any(e => e.Type == NetEventType.ServerInitialized), all);
                // Connect returns the id at once, and the NewConnection event waited for below
                // must carry the same id.
                ConnectionId toServer = client.Connect("media-network");
                IFrame frame = null;
                // The && runs TryGetFrame only after the connection is reported, and once frame is
                // set the check short-circuits, so a later frame cannot replace the one compared
                // below.
                PumpNetworks(() => c.Any(e => e.Type == NetEventType.NewConnection && e.ConnectionId == toServer)
                    && (frame != null || (frame = client.TryGetFrame(toServer)) != null), all);
                // The received buffer holds the pushed image in R, G, B, A order.
                Assert.Equal(Rgba(image), frame.Buffer);
                Assert.True(client.HasVideoTrack(toServer));
            }
        }
    }
}
