/*
 * Translates the managed MediaConfig into the native wrapper's MediaConfig and AudioOptions.
 * Constraints are filled in two steps. The first covers fields common to every MediaConfig,
 * copying each nullable value only when it is set so the native default stays otherwise. The
 * second adds the native-only settings, and only when the config is a NativeMediaConfig. Audio
 * options likewise come only from a NativeMediaConfig, and each option copied is marked with its
 * matching _set flag.
 */
using WebRtcCSharp;

namespace Braterel.Awrtc.Native
{
    internal static class WrapperConverter
    {
        public static WebRtcCSharp.MediaConfig ConfigToConstraints(Braterel.Awrtc.MediaConfig config)
        {
            // A new native object is built on each call. Any field not assigned below keeps the
            // value its constructor gives.
            WebRtcCSharp.MediaConfig constraints = new WebRtcCSharp.MediaConfig();
            constraints.audio = config.Audio;
            // Audio and video are copied unconditionally, unlike the optional fields that follow.
            constraints.video = config.Video;

            //first step, the SHORT option scheme:
            if(config.IdealWidth != null)
            {
                // Example: IdealWidth = 1280 with no MinWidth sets only idealWidth and leaves
                // minWidth at its native default.
                constraints.idealWidth = config.IdealWidth.Value;
            }
            if (config.IdealHeight != null)
            {
                constraints.idealHeight = config.IdealHeight.Value;
            }
            if (config.MinWidth != null)
            {
                constraints.minWidth = config.MinWidth.Value;
            }
            if (config.MinHeight != null)
            {
                constraints.minHeight = config.MinHeight.Value;
            }
            if (config.MaxWidth != null)
            {
                constraints.maxWidth = config.MaxWidth.Value;
            }
            if (config.MaxHeight != null)
            {
                constraints.maxHeight = config.MaxHeight.Value;
            }
            if (config.MaxFrameRate != null)
            {
                constraints.maxFrameRate = config.MaxFrameRate.Value;
            }
            if (config.MinFrameRate != null)
            {
                constraints.minFrameRate = config.MinFrameRate.Value;
            }
            if (config.IdealFrameRate != null)
            {
                constraints.idealFrameRate = config.IdealFrameRate.Value;
            }
            if (config.VideoDeviceName != null)
            {
                constraints.videoDeviceName = config.VideoDeviceName;
            }

            if(config.VideoCodecs!= null)
            {
                // Codecs are appended in the given order to the native list, and an empty list
                // adds nothing.
                foreach(string entry in config.VideoCodecs)
                {
                    constraints.videoCodecs.Add(entry);
                }
            }

            if (config.VideoBitrateKbits != null)
            {
                constraints.videoBitrateKbits = config.VideoBitrateKbits.Value;
            }

            if (config.VideoContentHint != null)
            {
                // The hint is passed through as given, without validation.
                constraints.videoContentHint = config.VideoContentHint;
            }


            //Second step, the LONG WebRtcCSharp option scheme:
            if (config is NativeMediaConfig)
            {
                // In this step, AudioDeviceName, VideoBitrateAs and ProfileLevel are copied only
                // when set. Every other native field is overwritten with the config's value, even
                // one left at its default.
                NativeMediaConfig nativeConfig = config as NativeMediaConfig;                
                constraints.audio_access = nativeConfig.AudioAccess;

                if(nativeConfig.AudioDeviceName != null)
                {
                    constraints.audioDeviceName = nativeConfig.AudioDeviceName;
                }
                constraints.parallel_processing = nativeConfig.ParallelProcessing;


                constraints.frame_buffer = nativeConfig.FrameBuffer;

                if(nativeConfig.VideoBitrateAs != null)
                {
                    constraints.videoBitrateAs = nativeConfig.VideoBitrateAs.Value;                    
                }
                
                if (nativeConfig.ProfileLevel != null)
                {            
                    constraints.profileLevel = nativeConfig.ProfileLevel;
                }
                // The force flags are copied separately for width and height, so each dimension
                // can be forced on its own.
                constraints.force_ideal_height = nativeConfig.ForceIdealHeight;
                constraints.force_ideal_width = nativeConfig.ForceIdealWidth;

                constraints.return_local_video = nativeConfig.ReturnLocalVideo;
                constraints.audioOutputDevice = nativeConfig.AudioOutput;
                

            }

            

            return constraints;

        }

        /// <summary>
        /// A plain MediaConfig, or a NativeMediaConfig whose AudioOptions is null, yields default
        /// options with no _set flag raised.
        /// </summary>
        public static AudioOptions ConfigToAudioOptions(Braterel.Awrtc.MediaConfig config)
        {
            WebRtcCSharp.AudioOptions options = new AudioOptions();
            if (config is NativeMediaConfig)
            {
                NativeMediaConfig nativeConfig = config as NativeMediaConfig;
                if(nativeConfig.AudioOptions != null)
                {
                    if(nativeConfig.AudioOptions.echo_cancellation != null)
                    {
                        options.echo_cancellation = nativeConfig.AudioOptions.echo_cancellation.Value;
                        // The flag is paired with the value, so an explicit false can be told
                        // apart from an option that was never touched.
                        options.echo_cancellation_set = true;
                    }
                    if (nativeConfig.AudioOptions.noise_suppression != null)
                    {
                        options.noise_suppression = nativeConfig.AudioOptions.noise_suppression.Value;
                        options.noise_suppression_set = true;
                    }
                    if (nativeConfig.AudioOptions.auto_gain_control != null)
                    {
                        options.auto_gain_control = nativeConfig.AudioOptions.auto_gain_control.Value;
                        options.auto_gain_control_set = true;
                    }
                }                
            }
            // Options not present in the config keep their defaults and stay unflagged.
            return options; 
        }
    }
}
