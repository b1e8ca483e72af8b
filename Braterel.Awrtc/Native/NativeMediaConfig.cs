using Braterel.Awrtc;
using System;
using System.Linq;
using System.Text;

namespace Braterel.Awrtc.Native
{
    /// <summary>
    /// Expanded version that allows access to all available parameters of the native plugin.
    /// </summary>
    public class NativeMediaConfig : MediaConfig
    {

        /// <summary>
        /// All options start as null, meaning not set.
        /// </summary>
        private NativeAudioOptions mOptions = new NativeAudioOptions();
        public NativeAudioOptions AudioOptions
        {
            get { return mOptions; }
            set { mOptions = value; }
        }


        private bool mAudioAccess;
        public bool AudioAccess
        {
            get { return mAudioAccess; }
            set { mAudioAccess = value; }
        }

        private string mAudioDeviceName;
        /// <summary>
        /// Audio source device name as returned by GetAudioSourceInfos.
        /// Set to an empty string use the platform default device.
        /// </summary>
        public string AudioDeviceName
        {
            get { return mAudioDeviceName; }
            set { mAudioDeviceName = value; }
        }

        private bool mParallelProcessing;
        public bool ParallelProcessing
        {
            get { return mParallelProcessing; }
            set { mParallelProcessing = value; }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool mFrameBuffer = true;
        /// <summary>
        /// Enables/disables frame buffering. The native api by default uses a frame buffer meaning it always
        /// contains the current frame and frames are never skipped. You can access it using the
        /// DirectMemoryFrame class. If you only ever want the most recent frame e.g. for sending it to external
        /// hardware you can disable it to save processing time.
        /// 
        /// This value only defines an initial value. Setting it to false does not reduce
        /// performance. The api does not generate a complete i420 buffer just for it.
        /// 
        /// Instead this will have further impact later (might be a lot later) when creating the buffer.
        /// It stops the native api from caching the most recent frame as an i420 buffer.
        /// </summary>
        public bool FrameBuffer
        {
            get { return mFrameBuffer; }
            set { mFrameBuffer = value; }
        }
        
        /// <summary>
        /// Null means not set. The 0 to 10000 range is not checked here.
        /// </summary>
        private int? mVideoBitrateAs;
        /// <summary>
        /// The createOffer and encoder function won't encode video data higher than this specified value.
        /// Lower bitrate encodings may be still used where appropriate.
        /// Count in KBit/s.
        /// Must be between 0 and 10000. 0 = unlimited.
        /// </summary>
        public int? VideoBitrateAs
        {
            get { return mVideoBitrateAs; }
            set { mVideoBitrateAs = value; }
        }

        private string mProfileLevel;
        /// <summary>
        /// Supported values: Baseline / Main / High
        /// Default: Baseline
        /// </summary>
        public string ProfileLevel
        {
            get { return mProfileLevel; }
            set { mProfileLevel = value; }
        }

            
        private bool mForceIdealHeight = false;
        /// <summary>
        /// Experimental, for internal testing purposes only
        /// 
        /// Will create two stream encodings of a camera stream: One default resolution
        /// and one with a higher resolution.
        /// 
        /// Used to testing the intel chip SIMD adjustment issue manually.
        /// </summary>
        public bool ForceIdealHeight
        {
            get { return mForceIdealHeight; }
            set { mForceIdealHeight = value; }
        }


        private bool mForceIdealWidth = false;
        /// <summary>
        /// Experimental, for internal testing purposes only
        /// 
        /// Will create two stream encodings of a camera stream: One default resolution
        /// and one with a higher resolution.
        /// 
        /// Used to testing the intel chip SIMD adjustment issue manually.
        /// </summary>
        public bool ForceIdealWidth
        {
            get { return mForceIdealWidth; }
            set { mForceIdealWidth = value; }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        private bool mReturnLocalVideo = true;
        /// <summary>
        /// Will just re-render the local stream in AppUpdate instead of getting the
        /// peer connection based stream.
        /// 
        /// Trades off some CPU time (again rendering inside AppUpdate) for less latency / frames skipped.
        /// </summary>
        public bool ReturnLocalVideo
        {
            get { return mReturnLocalVideo; }
            set { mReturnLocalVideo = value; }
        }

        private string mAudioOutput = "";
        /// <summary>
        /// Allows to set the default driver by name
        /// </summary>
        public string AudioOutput
        {
            get { return mAudioOutput; }
            set { mAudioOutput = value; }
        }



        public NativeMediaConfig() : base ()
        {

        }

        protected NativeMediaConfig(NativeMediaConfig other) :base(other)
        {
            // Audio options are cloned so the copy and the original do not share one mutable
            // options object. All other fields are value types or strings.
            mOptions = other.mOptions.DeepClone();
            mAudioAccess = other.mAudioAccess;
            mAudioDeviceName = other.mAudioDeviceName;
            mParallelProcessing = other.mParallelProcessing;
            mVideoBitrateAs = other.mVideoBitrateAs;
            mProfileLevel = other.mProfileLevel;
            mFrameBuffer = other.mFrameBuffer;
            mForceIdealWidth = other.mForceIdealWidth;
            mForceIdealHeight = other.mForceIdealHeight;
            mReturnLocalVideo = other.mReturnLocalVideo;
            mAudioOutput = other.mAudioOutput;
        }

        public override MediaConfig DeepClone()
        {
            // Returns a NativeMediaConfig, so a clone keeps the native fields and not only the
            // base ones.
            return new NativeMediaConfig(this);
        }

        #region equals
        /// <summary>
        /// Only NativeMediaConfig instances compare equal. A plain MediaConfig with matching base
        /// fields is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SLog.L("NativeMediaConfig.Equals");
            NativeMediaConfig config = obj as NativeMediaConfig;
            if (config == null)
                return false;
            if (base.Equals(obj) == false)
                return false;
            if (mOptions.Equals(config.mOptions) == false)
                return false;
            if (mAudioAccess != config.mAudioAccess)
                return false;
            if (mAudioDeviceName != config.mAudioDeviceName)
                return false;
            if (mParallelProcessing != config.mParallelProcessing)
                return false;
            if (mVideoBitrateAs != config.mVideoBitrateAs)
                return false;
            if (mProfileLevel != config.mProfileLevel)
                return false;
            if (mFrameBuffer != config.mFrameBuffer)
                return false;
            if (mForceIdealWidth != config.ForceIdealWidth)
                return false;
            if (mForceIdealHeight != config.mForceIdealHeight)
                return false;
            if (mReturnLocalVideo != config.mReturnLocalVideo)
                return false;
            if (mAudioOutput != config.mAudioOutput)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Equal configs give equal hashes only while the string form lists every field that
            // Equals compares.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// When adding a field, add it here, in Equals and in the copy constructor to keep hashing
        /// and cloning consistent.
        /// </summary>
        protected override void ToStringBase(StringBuilder sb)
        {
            base.ToStringBase(sb);
            sb.Append(", AudioAccess:" + AudioAccess);
            sb.Append(", AudioDeviceName:" + AudioDeviceName);
            sb.Append(", ParallelProcessing:" + ParallelProcessing);
            sb.Append(", NativeAudioOptions:" + mOptions.ToString());
            sb.Append(", VideoBitrateAs:" + mVideoBitrateAs);
            sb.Append(", ProfileLevel:" + mProfileLevel);
            sb.Append(", FrameBuffer:" + mFrameBuffer);
            sb.Append(", ForceIdealHeight:");
            sb.Append(mForceIdealHeight);
            sb.Append(", ForceIdealWidth:");
            sb.Append(mForceIdealWidth);
            sb.Append(", ReturnLocalVideo:");
            sb.Append(mReturnLocalVideo);
            sb.Append(", AudioOutput:");
            sb.Append(mAudioOutput);
        }
        #endregion equals
    }

    /// <summary>
    /// Advanced audio options. See: https://www.w3.org/TR/mediacapture-streams/#dom-constrainbooleanparameters
    /// </summary>
    public class NativeAudioOptions
    {
        /// <summary>
        /// Nullable on purpose: null means unset, and null and false are compared as different
        /// values.
        /// </summary>
        public bool? echo_cancellation { get; set; }
        public bool? noise_suppression { get; set; }
        public bool? auto_gain_control { get; set; }

        public NativeAudioOptions()
        {
            echo_cancellation = null;
            noise_suppression = null;
            auto_gain_control = null;
        }

        protected NativeAudioOptions(NativeAudioOptions other)
        {
            echo_cancellation = other.echo_cancellation;
            noise_suppression = other.noise_suppression;
            auto_gain_control = other.auto_gain_control;
        }

        public NativeAudioOptions DeepClone()
        {
            return new NativeAudioOptions(this);
        }

        public override bool Equals(object obj)
        {
            NativeAudioOptions other = obj as NativeAudioOptions;
            if (other == null)
            {
                return false;
            }
            if (echo_cancellation != other.echo_cancellation)
                return false;
            if (noise_suppression != other.noise_suppression)
                return false;
            if (auto_gain_control != other.auto_gain_control)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Hashes the string form, which covers all three options.
            return this.ToString().GetHashCode();
        }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("echo_cancellation:");
            sb.Append(echo_cancellation);
            sb.Append(", noise_suppression:");
            sb.Append(noise_suppression);
            sb.Append(", auto_gain_control:");
            sb.Append(auto_gain_control);
            sb.Append("}");
            return sb.ToString();
        }
    }
}
