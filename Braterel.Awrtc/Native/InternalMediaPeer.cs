using System;
using Braterel.Awrtc.Base;
using WebRtcCSharp;

namespace Braterel.Awrtc.Native
{
    /// <summary>
    /// This one wraps the C# based wrapper/interface of the native api.
    /// Will only work on windows / mac to access native webrtc code.
    /// </summary>
    internal class InternalMediaPeer : InternalDataPeer, IMediaPeer
    {
        /// <summary>
        /// Reused for every ABGR frame. TryGetFrame hands out this same instance, so its contents
        /// change on the next call.
        /// </summary>
        private BufferedFrame mBuffer;
        private MediaConfig mConfig;

        private IInternalMediaStream mRemoteStream;
        public IInternalMediaStream RemoteStream
        {
            get
            {
                // Wrapped once, when the native peer first reports a remote stream, and then
                // cached.
                if (mRemoteStream == null && mPeer != null)
                {
                    IPollingMediaStream stream = mPeer.GetRemoteStream();
                    if (stream != null)
                    {
                        mRemoteStream = new InternalMediaStream(mFactory, mConfig, mLog, stream);
                    }
                }
                return mRemoteStream;
            }
        }


        public InternalMediaPeer(NativeAwrtcFactory factory, MediaConfig mediaConfig, Braterel.Awrtc.Base.PeerConfig peerConfig)
            : base(factory, peerConfig)
        {
            mConfig = mediaConfig;
        }

        public void AddLocalStream(IInternalMediaStream istream)
        {
            SLog.L("Adding new local stream");
            var stream = istream as InternalMediaStream;
            mPeer.ReplaceLocalStream(stream.GetInternalStream());
        }

        public void RemoveLocalStream()
        {
            SLog.L("ReplaceLocalStream with nullptr");
            // Passing null replaces the local stream with none, so no local media is sent.
            mPeer.ReplaceLocalStream(null);
        }

        /// <summary>
        /// Create both data channels
        /// </summary>
        protected override void CreateDataChannels()
        {
            // When data channels are off, TryCompleteDcInit succeeds at once so the connected
            // state is still reached. SendData then always returns false.
            if (mConfig.UseDataChannels)
            {
                base.CreateDataChannels();
            }
            else
            {
                SLog.LW("DataChannels are deactivated. This is experimental only. Remove UseDataChannels = false to avoid this warning.", AWebRtcPeer.LOGTAG);
            }
        }

        protected override bool TryCompleteDcInit()
        {
            if (mConfig.UseDataChannels == false)
            {
                return true;
            }
            return base.TryCompleteDcInit();
        }

        public AudioFrames DequeueAudioFrames()
        {
            IInternalMediaStream istream = RemoteStream;
            if (istream == null)
            {
                return null;
            }
            InternalMediaStream mediaStream = istream as InternalMediaStream;
            return mediaStream.DequeueAudioFrames();
        }

        public bool HasAudioTrack()
        {
            if (mPeer == null)
            {
                return false;
            }
            IPollingMediaStream stream = mPeer.GetRemoteStream();
            if (stream == null)
            {
                return false;
            }
            return stream.HasAudioTrack();
        }

        public bool HasVideoTrack()
        {
            if (mPeer == null)
            {
                return false;
            }
            IPollingMediaStream stream = mPeer.GetRemoteStream();
            if (stream == null)
            {
                return false;
            }
            return stream.HasVideoTrack();
        }

        public void SetVolume(double volume)
        {
            IPollingMediaStream stream = mPeer.GetRemoteStream();
            if (stream != null)
            {
                stream.SetVolume(volume);
            }
        }

        public IFrame TryGetFrame()
        {
            IPollingMediaStream stream = mPeer.GetRemoteStream();
            if (stream == null)
            {
                return null;
            }
            if (!stream.HasFrame())
            {
                return null;
            }
            // I420 returns a new DirectMemoryFrame on every call, and the caller must dispose it.
            // ABGR returns the shared mBuffer.
            if (mConfig.Format == FramePixelFormat.I420)
            {
                return FrameToi420Buffer(stream);
            }
            if (mConfig.Format == FramePixelFormat.ABGR)
            {
                FrameToBuffer(stream, ref mBuffer);
                return mBuffer;
            }
            // Formats other than I420 and ABGR yield no frame.
            return null;
        }


        #region stats
        public void RequestStats()
        {
            mPeer.RequestStats();
        }

        public RtcEvent DequeueEvent()
        {
            string stats = mPeer.DequeueStats();
            // An empty stats string means nothing is queued, so no event is created.
            if(string.IsNullOrEmpty(stats))
            {
                return null;
            }
            else
            {
                //id invalid since this is a connection wide event.
                return new StatsEvent(ConnectionId.INVALID, stats);
            }
        }
        #endregion stats



        #region setup
        protected override bool ForwardSetupPeer(IceServer[] lIceServers)
        {
            //construct the constraints
            WebRtcCSharp.MediaConfig constraints = WrapperConverter.ConfigToConstraints(mConfig);


            WebRtcCSharp.PeerConfig configuration = CreatePeerConfig(lIceServers);

            SLog.L("Creating native media peer using config: " + ToLog(configuration), AWebRtcPeer.LOGTAG);
            var peer = CreatePollingPeer(configuration, constraints);
            if (peer == null)
            {
                mLog.LW("Failed to create a peer using the configuration: " + configuration);
                mPeer = null;
                return false;
            }
            else
            {
                mPeer = peer;
                return true;
            }
        }
        #endregion setup

        public static IFrame FrameToi420Buffer(IPollingMediaStream stream)
        {

            LazyFrame frame = stream.GetFrame();
            // Null when the native stream has no frame to hand out.
            if (frame == null)
                return null;
            //hold reference to stream to make sure it will be kept alive until the buffer
            //can be destroyed. Application code part may not hold a reference to the stream.

            //This does not use buffers. The memory is kept frozen until the frame is destroyed.
            //Otherwise the sender thread may overwrite the memory.
            return new DirectMemoryFrame(stream, frame);
        }


        /// <summary>
        /// Copies the buffer of the native api into a managed byte[] array.
        /// Will create a new buffer instance or reuse the previous one. 
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="buffer">Either null or a previous buffer to reuse.</param>
        public static void FrameToBuffer(IPollingMediaStream stream, ref BufferedFrame buffer)
        {
            WebRtcCSharp.ImageFormat engineFormat = WebRtcCSharp.ImageFormat.FORMAT_ABGR;

            int width = stream.GetWidth();
            int height = stream.GetHeight();
            WebRtcCSharp.ImageFormat converted = engineFormat;
            if (converted == ImageFormat.FORMAT_ABGR)
            {
                converted = ImageFormat.FORMAT_ARGB;
            }
            uint byteSize = stream.CalculateByteSize(converted);

            // A new array is allocated only when the size or byte count changes. Otherwise the
            // array is reused and only rotation is refreshed.
            if (buffer == null
                || buffer.Width != width
                || buffer.Height != height
                || buffer.Buffer == null
                || buffer.Buffer.Length != byteSize)
            {
                byte[] nBuff = new byte[byteSize];
                buffer = new BufferedFrame(
                    nBuff, width, height, FramePixelFormat.ABGR, stream.GetRotation(), true);
            }
            else
            {
                buffer.Rotation = stream.GetRotation();
            }

            //retrieve the data
            stream.GetImageData(engineFormat, buffer.Buffer, (uint)buffer.Buffer.Length);

            //inform native api that we can continue work on the texture
            stream.FreeCurrentImage();
        }
    }
}
