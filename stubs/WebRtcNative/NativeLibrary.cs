// Stands in for the native WebRTC library: its log, versions, plain data objects, device lists and
// the peer factory. Everything runs in managed code; see NativeMedia.cs and NativePeer.cs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebRtcNative
{
    internal static unsafe class Lib
    {
        public const int Verbose = 0, Info = 1, Warning = 2, Error = 3, None = 4;
        private static readonly string[] sNames = { "VERBOSE", "INFO", "WARNING", "ERROR" };
        private static readonly object sLock = new object();
        /// <summary>The log callback as native code holds it: a C function taking a UTF-8 line.</summary>
        private static IntPtr sCallback;
        private static int sCallbackLevel = None;

        public static readonly string Prefix = "(native) ";
        public static readonly string Version = "WebRtcNative stand-in " + typeof(Lib).Assembly.GetName().Version;
        public static readonly string WebRtcVersion = "stand-in: managed loopback TCP, no WebRTC";
        /// <summary>Lines at or above this level also go to standard error, as native debug output does.</summary>
        public static volatile int DebugLevel = None;

        public static void SetCallback(IntPtr callback, int level)
        {
            lock (sLock) { sCallback = callback; sCallbackLevel = level; }
        }

        public static void Log(int severity, string message)
        {
            IntPtr callback;
            lock (sLock) { callback = severity >= sCallbackLevel ? sCallback : IntPtr.Zero; }
            string line = "(" + sNames[severity] + ") " + message;
            if (severity >= DebugLevel) Console.Error.WriteLine(Prefix + line);
            if (callback == IntPtr.Zero) return;
            IntPtr utf8 = Marshal.StringToCoTaskMemUTF8(line);
            try { ((delegate* unmanaged[Cdecl]<IntPtr, void>)callback)(utf8); }
            finally { Marshal.FreeCoTaskMem(utf8); }
        }
    }

    internal sealed class SyncQueue<T>
    {
        private readonly Queue<T> mQueue = new Queue<T>();
        public int Count { get { lock (mQueue) return mQueue.Count; } }
        public void Add(T item) { lock (mQueue) mQueue.Enqueue(item); }
        public T Take() { lock (mQueue) return mQueue.Count > 0 ? mQueue.Dequeue() : default(T); }
        public void Clear() { lock (mQueue) mQueue.Clear(); }
    }

    internal sealed class StrList : List<string>
    {
        public StrList() { }
        public StrList(IEnumerable<string> items) : base(items) { }
    }
    internal sealed class ServerList : List<NIceServer> { }
    internal sealed class DeviceList : List<NMediaDevice>
    {
        public DeviceList(IEnumerable<NMediaDevice> items) : base(items) { }
    }

    internal sealed class NFactoryConfig { }
    internal sealed class NMediaDevice
    {
        public readonly string name, id;
        public NMediaDevice(string name, string id) { this.name = name; this.id = id; }
    }
    internal sealed class NPeerIdentity
    {
        public int groupId, peerId;
        public NPeerIdentity Clone() { return (NPeerIdentity)MemberwiseClone(); }
    }
    internal sealed class NIceServer
    {
        public StrList urls = new StrList();
        public string username = "", password = "";
        public NIceServer Clone() { NIceServer c = (NIceServer)MemberwiseClone(); c.urls = new StrList(urls); return c; }
    }
    internal sealed class NPeerConfig
    {
        public readonly ServerList servers = new ServerList();
        public NPeerIdentity identity = new NPeerIdentity();
    }
    internal sealed class NAudioOptions
    {
        public bool echo_cancellation, echo_cancellation_set, noise_suppression, noise_suppression_set, auto_gain_control, auto_gain_control_set;
    }
    /// <summary>Media constraints; -1 and "" mean unset. The stand-in reads audio, video, the ideal
    /// size and frame rate, videoDeviceName and return_local_video; the rest is kept as given.</summary>
    internal sealed class NMediaConfig
    {
        public bool audio, video, audio_access, parallel_processing, force_ideal_height, force_ideal_width;
        public bool frame_buffer = true, return_local_video = true;
        public int idealWidth = -1, idealHeight = -1, minWidth = -1, minHeight = -1, maxWidth = -1, maxHeight = -1;
        public int maxFrameRate = -1, minFrameRate = -1, idealFrameRate = -1, videoBitrateKbits = -1, videoBitrateAs = -1;
        public string videoDeviceName = "", videoContentHint = "", audioDeviceName = "", profileLevel = "", audioOutputDevice = "";
        public StrList videoCodecs = new StrList();
    }
    internal sealed class NMessageBuffer
    {
        public byte[] Data;
        public int Size;
        public NMessageBuffer(int capacity) { Data = new byte[Math.Max(0, capacity)]; }
        public void Set(byte[] bytes) { Data = bytes; Size = bytes.Length; }
    }
    internal sealed class NAudioFrames
    {
        public readonly short[] Samples;
        public readonly int SampleRate, Channels;
        public NAudioFrames(short[] samples, int sampleRate, int channels)
        {
            Samples = samples; SampleRate = sampleRate; Channels = Math.Max(1, channels);
        }
    }

    internal sealed class NFactory
    {
        public const string Camera = "Stand-in camera";
        public readonly NVideoInput VideoInput = new NVideoInput();
        public readonly NMediaDevice[] AudioInputs = { new NMediaDevice("Stand-in microphone", "stand-in-microphone") };
        public readonly NMediaDevice[] AudioOutputs = { new NMediaDevice("Stand-in speaker", "stand-in-speaker") };

        /// <summary>
        /// Ignores the config and always returns true after one log line, while a real factory
        /// starts the native WebRTC machinery here.
        /// </summary>
        public bool Initialize(NFactoryConfig config)
        {
            Lib.Log(Lib.Info, "factory initialized");
            return true;
        }

        public StrList GetVideoDevices()
        {
            StrList devices = new StrList { Camera };
            devices.AddRange(VideoInput.Names());
            return devices;
        }

        /// <summary>
        /// Only checks the id against the one fixed microphone or speaker and logs the result. No
        /// audio route changes, unlike a real device selection.
        /// </summary>
        public bool SelectDevice(bool input, string id)
        {
            foreach (NMediaDevice device in input ? AudioInputs : AudioOutputs)
            {
                if (device.id == id)
                {
                    Lib.Log(Lib.Info, "selected audio " + (input ? "input " : "output ") + device.name);
                    return true;
                }
            }
            Lib.Log(Lib.Warning, "unknown audio device id " + id);
            return false;
        }

        /// <summary>Returns null when the video device is unknown.</summary>
        public NStream CreateStream(NMediaConfig config, NAudioOptions options)
        {
            string device = config.videoDeviceName;
            if (config.video && device != "" && device != Camera && !VideoInput.Has(device))
            {
                Lib.Log(Lib.Error, "no video device named " + device);
                return null;
            }
            NStream stream = NStream.Local(this, config);
            Lib.Log(Lib.Info, "local stream created: video " + (config.video ? (device == "" ? Camera : device) : "off") + ", audio " + (config.audio ? AudioInputs[0].name : "off"));
            return stream;
        }

        public NPeer CreatePeer(NPeerConfig config, NMediaConfig mediaConfig)
        {
            // The ICE servers and the media config are ignored. The identity only names the peer
            // in log lines, and no STUN or TURN server is ever contacted.
            return new NPeer(config.identity.groupId + "/" + config.identity.peerId);
        }
    }
}
