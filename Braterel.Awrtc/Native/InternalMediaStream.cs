/*
 * Wraps a native polling media stream, either a local one built by Setup or a remote one handed in
 * through the four-argument constructor. The three-argument constructor leaves the native
 * reference null until Setup creates it from the media config's constraints and audio options.
 * Every accessor checks that reference first, so before Setup or after Dispose the stream reports
 * no tracks, counts as muted, yields no frames and ignores mute and volume calls instead of
 * throwing. Frames are turned into images by the static helpers on InternalMediaPeer, picked by
 * the configured pixel format.
 */
using Braterel.Awrtc.Base;
using Braterel.Awrtc;
using WebRtcCSharp;

namespace Braterel.Awrtc.Native
{
    internal class InternalMediaStream : IInternalMediaStream
    {
        public IPollingMediaStream GetInternalStream()
        {
            return mStream;
        }

        public readonly string LOG_TAG = "MediaStream";

        private NativeAwrtcFactory mFactory;
        private MediaConfig mConfig;

        /// <summary>
        /// Native Api Wrapper instance. Still alive if this is not null.
        /// </summary>
        internal IPollingMediaStream mStream;

        private BufferedFrame mBuffer;
        private SLogger mLog;

        public InternalMediaStream(NativeAwrtcFactory factory, MediaConfig config, SLogger baseLogger)
        {
            mFactory = factory;
            mConfig = config;
            mLog = baseLogger.CreateSub(LOG_TAG);
        }

        public InternalMediaStream(NativeAwrtcFactory factory, MediaConfig config, SLogger baseLogger, IPollingMediaStream stream)
            : this(factory, config, baseLogger)
        {
            mStream = stream;
        }

        public bool Setup(out string error)
        {
            error = "";
            // Refuses a second setup, including on a stream adopted through the four-argument
            // constructor, and returns false while the error string stays empty.
            if (mStream != null)
            {
                mLog.LE("Setup called but InternalMediaStream already setup");
                return false;
            }
            WebRtcCSharp.MediaConfig constraints = WrapperConverter.ConfigToConstraints(mConfig);

            WebRtcCSharp.AudioOptions advAudioOptions = WrapperConverter.ConfigToAudioOptions(mConfig);

            // On a null result the reference stays null, so a later Setup call can try again.
            mStream = mFactory.NativeFactory.CreatePollingMediaStream(constraints, advAudioOptions);
            if (mStream == null)
            {
                mLog.LW("CreatePollingMediaStream failed with the given options");
                error = "Failed to create a stream using the given media constraints.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Free memory, release camera
        /// </summary>
        public void Dispose()
        {
            if (mStream != null)
            {
                mStream.Dispose();
                mStream = null;
            }
        }

        /// <summary>
        /// Returns true if the audio track is muted / disabled
        /// </summary>
        /// <returns></returns>
        public bool IsMute()
        {
            // A missing stream or one without an audio track counts as muted, so callers need no
            // null or track check first.
            if(mStream == null || mStream.HasAudioTrack() == false)
            {
                return true;
            }
            return mStream.IsMute();
        }

        /// <summary>
        /// Dis-/Enable the audio track
        /// </summary>
        /// <param name="value"></param>
        public void SetMute(bool value)
        {
            // Without an audio track the call is silently dropped; SetVolume below follows the
            // same rule.
            if (mStream == null || mStream.HasAudioTrack() == false)
            {
                return;
            }
            mStream.SetMute(value);
        }

        /// <summary>
        /// Set the remote audio volume. Unused on the local stream.
        /// </summary>
        /// <param name="value"></param>
        public void SetVolume(double value)
        {
            if (mStream == null || mStream.HasAudioTrack() == false)
            {
                return;
            }
            mStream.SetVolume(value);
        }


        public IFrame TryGetFrame()
        {
            if (mStream == null)
                return null;
            if (mStream.HasFrame() == false)
                return null;
            // ABGR reuses the mBuffer instance, which FrameToBuffer reallocates only when width,
            // height or byte size change, so the next call writes into the frame object returned
            // by the previous one.
            if (mConfig.Format == FramePixelFormat.ABGR)
            {
                InternalMediaPeer.FrameToBuffer(mStream, ref mBuffer);
                return mBuffer;
            }
            else if (mConfig.Format == FramePixelFormat.I420)
            {
                // I420 returns a new DirectMemoryFrame on each call that keeps the native image
                // held until the caller disposes it, since that Dispose frees the stream's current
                // image.
                return InternalMediaPeer.FrameToi420Buffer(mStream);
            }
            else
            {
                // Any other format yields no frame even though HasFrame reported one.
                return null;

            }
        }

        public bool HasAudioTrack()
        {
            if(mStream == null)
            {
                return false;
            }
            return mStream.HasAudioTrack();
        }


        public bool HasVideoTrack()
        {
            if (mStream == null)
            {
                return false;
            }
            return mStream.HasVideoTrack();
        }

        public AudioFrames DequeueAudioFrames()
        {
            if (mStream != null)
            {
                WebRtcCSharp.AudioFrames next = mStream.DequeueAudioFrames();
                if (next != null)
                {
                    return ConvertAudioFrames(next);
                }
            }
            return null;
        }

        public AudioFrames ConvertAudioFrames(WebRtcCSharp.AudioFrames frames)
        {
            // The sample array is sized from the native array length and filled in one call; the
            // sample rate and the channel and frame counts are passed on unchanged.
            int sampleRate = frames.GetSampleRate();
            int numberOfChannels = (int)frames.GetNumberOfChannels();
            int numberOfFrames = (int)frames.GetNumberOfFrames();
            short[] data = new short[frames.GetArrayLength()];
            frames.GetData(data, (uint)data.LongLength);
            return new AudioFrames(data, sampleRate, numberOfChannels, numberOfFrames);
        }
    }
}
