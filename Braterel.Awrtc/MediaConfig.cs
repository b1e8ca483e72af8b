using System.Linq;
using System.Text;

namespace Braterel.Awrtc
{
    /// <summary>
    /// Local media of a call or media network: audio and video on/off, the video device, the
    /// wished resolution and frame rate (null: not set, the native default stays) and the pixel
    /// format of the frames handed out. A new MediaConfig has audio and video on.
    /// </summary>
    public class MediaConfig
    {
        private bool mAudio = true;
        public bool Audio
        {
            get { return mAudio; }
            set { mAudio = value; }
        }

        private bool mVideo = true;
        public bool Video
        {
            get { return mVideo; }
            set { mVideo = value; }
        }

        private string mVideoDeviceName;
        /// <summary>
        /// Name as listed by the factory's GetVideoDevices. Null or empty uses the default camera.
        /// </summary>
        public string VideoDeviceName
        {
            get { return mVideoDeviceName; }
            set { mVideoDeviceName = value; }
        }

        private int? mMinWidth;
        public int? MinWidth
        {
            get { return mMinWidth; }
            set { mMinWidth = value; }
        }

        private int? mMinHeight;
        public int? MinHeight
        {
            get { return mMinHeight; }
            set { mMinHeight = value; }
        }

        private int? mMaxWidth;
        public int? MaxWidth
        {
            get { return mMaxWidth; }
            set { mMaxWidth = value; }
        }

        private int? mMaxHeight;
        public int? MaxHeight
        {
            get { return mMaxHeight; }
            set { mMaxHeight = value; }
        }

        private int? mIdealWidth;
        public int? IdealWidth
        {
            get { return mIdealWidth; }
            set { mIdealWidth = value; }
        }

        private int? mIdealHeight;
        public int? IdealHeight
        {
            get { return mIdealHeight; }
            set { mIdealHeight = value; }
        }

        private int? mMinFrameRate;
        public int? MinFrameRate
        {
            get { return mMinFrameRate; }
            set { mMinFrameRate = value; }
        }

        private int? mMaxFrameRate;
        public int? MaxFrameRate
        {
            get { return mMaxFrameRate; }
            set { mMaxFrameRate = value; }
        }

        private int? mIdealFrameRate;
        public int? IdealFrameRate
        {
            get { return mIdealFrameRate; }
            set { mIdealFrameRate = value; }
        }

        private FramePixelFormat mFormat = FramePixelFormat.ABGR;
        /// <summary>
        /// ABGR gives BufferedFrames, I420 gives DirectMemoryFrames.
        /// </summary>
        public FramePixelFormat Format
        {
            get { return mFormat; }
            set { mFormat = value; }
        }

        private bool mUseDataChannels = true;
        /// <summary>
        /// False leaves out the data channels (media only, no messages).
        /// </summary>
        public bool UseDataChannels
        {
            get { return mUseDataChannels; }
            set { mUseDataChannels = value; }
        }

        private string[] mVideoCodecs;
        /// <summary>
        /// Preferred codec names in order. Null keeps the native choice.
        /// </summary>
        public string[] VideoCodecs
        {
            get { return mVideoCodecs; }
            set { mVideoCodecs = value; }
        }

        private int? mVideoBitrateKbits;
        public int? VideoBitrateKbits
        {
            get { return mVideoBitrateKbits; }
            set { mVideoBitrateKbits = value; }
        }

        private string mVideoContentHint;
        public string VideoContentHint
        {
            get { return mVideoContentHint; }
            set { mVideoContentHint = value; }
        }

        /// <summary>
        /// A new config with audio and video off.
        /// </summary>
        public static MediaConfig DefaultOff
        {
            get
            {
                MediaConfig config = new MediaConfig();
                config.mAudio = false;
                config.mVideo = false;
                return config;
            }
        }

        public MediaConfig()
        {
        }

        protected MediaConfig(MediaConfig other)
        {
            mAudio = other.mAudio;
            mVideo = other.mVideo;
            mVideoDeviceName = other.mVideoDeviceName;
            mMinWidth = other.mMinWidth;
            mMinHeight = other.mMinHeight;
            mMaxWidth = other.mMaxWidth;
            mMaxHeight = other.mMaxHeight;
            mIdealWidth = other.mIdealWidth;
            mIdealHeight = other.mIdealHeight;
            mMinFrameRate = other.mMinFrameRate;
            mMaxFrameRate = other.mMaxFrameRate;
            mIdealFrameRate = other.mIdealFrameRate;
            mFormat = other.mFormat;
            mUseDataChannels = other.mUseDataChannels;
            mVideoCodecs = other.mVideoCodecs == null ? null : (string[])other.mVideoCodecs.Clone();
            mVideoBitrateKbits = other.mVideoBitrateKbits;
            mVideoContentHint = other.mVideoContentHint;
        }

        public virtual MediaConfig DeepClone()
        {
            return new MediaConfig(this);
        }

        /// <summary>
        /// Equal only to a config of the same type with equal fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            MediaConfig o = obj as MediaConfig;
            if (o == null || o.GetType() != GetType())
                return false;
            bool codecs = mVideoCodecs == null ? o.mVideoCodecs == null
                : o.mVideoCodecs != null && mVideoCodecs.SequenceEqual(o.mVideoCodecs);
            return codecs && mAudio == o.mAudio && mVideo == o.mVideo
                && mVideoDeviceName == o.mVideoDeviceName
                && mMinWidth == o.mMinWidth && mMinHeight == o.mMinHeight
                && mMaxWidth == o.mMaxWidth && mMaxHeight == o.mMaxHeight
                && mIdealWidth == o.mIdealWidth && mIdealHeight == o.mIdealHeight
                && mMinFrameRate == o.mMinFrameRate && mMaxFrameRate == o.mMaxFrameRate
                && mIdealFrameRate == o.mIdealFrameRate && mFormat == o.mFormat
                && mUseDataChannels == o.mUseDataChannels
                && mVideoBitrateKbits == o.mVideoBitrateKbits
                && mVideoContentHint == o.mVideoContentHint;
        }

        /// <summary>
        /// From the string form, which lists every field Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetType().Name);
            sb.Append("{");
            ToStringBase(sb);
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// When adding a field, add it here, in Equals and in the copy constructor.
        /// </summary>
        protected virtual void ToStringBase(StringBuilder sb)
        {
            sb.Append("Audio:" + mAudio);
            sb.Append(", Video:" + mVideo);
            sb.Append(", VideoDeviceName:" + mVideoDeviceName);
            sb.Append(", MinWidth:" + mMinWidth);
            sb.Append(", MinHeight:" + mMinHeight);
            sb.Append(", MaxWidth:" + mMaxWidth);
            sb.Append(", MaxHeight:" + mMaxHeight);
            sb.Append(", IdealWidth:" + mIdealWidth);
            sb.Append(", IdealHeight:" + mIdealHeight);
            sb.Append(", MinFrameRate:" + mMinFrameRate);
            sb.Append(", MaxFrameRate:" + mMaxFrameRate);
            sb.Append(", IdealFrameRate:" + mIdealFrameRate);
            sb.Append(", Format:" + mFormat);
            sb.Append(", UseDataChannels:" + mUseDataChannels);
            sb.Append(", VideoCodecs:" + (mVideoCodecs == null ? "" : "[" + string.Join(", ", mVideoCodecs) + "]"));
            sb.Append(", VideoBitrateKbits:" + mVideoBitrateKbits);
            sb.Append(", VideoContentHint:" + mVideoContentHint);
        }
    }

    /// <summary>
    /// Progress of IMediaNetwork.Configure, polled through GetConfigurationState.
    /// </summary>
    public enum MediaConfigurationState
    {
        NotStarted,
        Compression,
        Processing,
        Successful,
        Failed
    }
}
