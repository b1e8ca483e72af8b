using System;
using System.Collections.Generic;
using System.Threading;
using WebRtcCSharp;

namespace Braterel.Awrtc.Native
{
    public class NativeAwrtcFactory : Base.AAwrtcFactory, IAwrtcFactory, IDisposable, Base.IAwrtcPeerFactory
    {
        enum StaticInitState
        {
            None,
            Initialized,
            Error
        }

        enum ObjInitState
        {
            None,
            Initialized,
            Destroyed,
            Error
        }

        public event Action LastCallDisposed;

        public bool IsInitialized
        {
            get
            {
                return sStaticInitState == StaticInitState.Initialized && mObjInitState == ObjInitState.Initialized;
            }
        }

        public static readonly string LOG_TAG = typeof(NativeAwrtcFactory).Name;

        private static StaticInitState sStaticInitState = StaticInitState.None;
        private ObjInitState mObjInitState = ObjInitState.None;
        private static WebRtcCSharp.LoggingSeverity sLogLevel = WebRtcCSharp.LoggingSeverity.LS_NONE;
        private static LogCallback sLogCallback = null;

        public static WebRtcCSharp.LoggingSeverity LogLevel
        {
            get { return sLogLevel; }
        }

        //it would be better to call dispose but this
        //is the best I can do for now without breaking things
        static int sActiveInstances = 0;

        protected List<NativeWebRtcCall> mCalls = new List<NativeWebRtcCall>();
        protected List<Base.IBasicNetwork> mNetworks = new List<Base.IBasicNetwork>();

        PeerFactory mFactory;
        public PeerFactory NativeFactory
        {
            get { return mFactory; }
        }

        private NativeVideoInput mVideoInput;
        public NativeVideoInput VideoInput
        {
            get
            {
                if(mVideoInput == null && mObjInitState == ObjInitState.Initialized)
                {
                    mVideoInput = new NativeVideoInput(NativeFactory.GetVideoInput());
                }
                return mVideoInput;
            }
        }

        public NativeAwrtcFactory(PeerFactoryConfig config = null)
        {
            Initialize(config);
        }

        private void Initialize(PeerFactoryConfig config = null)
        {
            TryStaticInit();
            mFactory = PeerFactory.Create();

            if (config == null)
                config = new PeerFactoryConfig();

            if (!mFactory.Initialize(config))
            {
               
                mObjInitState = ObjInitState.Error;
                throw new InvalidOperationException("Native factory failed to initialize.");
            }
            if(Base.AWebsocketFactory.DefaultFactory == null)
                Base.AWebsocketFactory.SetDefault(new WebsocketSharpFactory());
            mObjInitState = ObjInitState.Initialized;
        }

        public static MediaDevice FromNative(WebRtcCSharp.MediaDevice dev)
        {
            return new MediaDevice(dev.name, dev.id);
        }

        public static MediaDevice[] FromNative(MediaDeviceVector dev)
        {

            System.Collections.Generic.List<MediaDevice> all = new System.Collections.Generic.List<MediaDevice>();
            foreach (WebRtcCSharp.MediaDevice entry in dev)
            {
                all.Add(FromNative(entry));
            }
            return all.ToArray();
        }
        public MediaDevice[] GetAudioInputDevices()
        {
            return FromNative(mFactory.GetAudioInputDevices());
        }

        public bool SelectAudioInputDevice(string id, bool force = false)
        {
            return mFactory.SelectAudioInputDevice(id, force);
        }

        public MediaDevice[] GetAudioOutputDevices()
        {
            return FromNative(mFactory.GetAudioOutputDevices());
        }
        public bool SelectAudioOutputDevice(string id, bool force = false)
        {
            return mFactory.SelectAudioOutputDevice(id, force);
        }

        public static void TryStaticInit()
        {
            if (sStaticInitState == StaticInitState.None)
            {
                try
                {
                    SLog.L("Initialize native webrtc library");

                    if (IsDebugBuild())
                    {
                        SetNativeLogLevelInternal(WebRtcCSharp.LoggingSeverity.LS_INFO);
                    }
                    else
                    {
                        SetNativeLogLevelInternal(WebRtcCSharp.LoggingSeverity.LS_ERROR);
                    }
                    

                    sStaticInitState = StaticInitState.Initialized;
                }
                catch (Exception ex)
                {
                    sStaticInitState = StaticInitState.Error;
                    throw ex;
                }
            }
            if (sStaticInitState == StaticInitState.Error)
            {
                throw new System.InvalidOperationException("Static init failed. Platform not supported or dynamic libraries are missing.");
            }
        }

        private static bool IsDebugBuild()
        {
            bool isDebug = false;
#if DEBUG
            isDebug = true;
#endif
            return isDebug || WebRtcCSharp.WebRtcWrap.IsDebugBuild();
        }

        private static void OnNativeLog(string message)
        {
            SLog.L(message, "native");
        }
        public static void SetNativeLogToSLog(WebRtcCSharp.LoggingSeverity logLevel)
        {
            TryStaticInit();
            if (logLevel != WebRtcCSharp.LoggingSeverity.LS_NONE)
            {
                if (sLogCallback == null)
                {
                    sLogCallback = new LogCallback(OnNativeLog);
                    WebRtcCSharp.WebRtcWrap.SetLogCallback(sLogCallback, logLevel);
                }
            }
            else
            {
                if (sLogCallback != null)
                {
                    WebRtcCSharp.WebRtcWrap.ResetLogCallback();
                    sLogCallback = null;
                }
            }            
        }

        public static void SetNativeLogLevel(LoggingSeverity minSeverity)
        {
            TryStaticInit();
            SetNativeLogLevelInternal(minSeverity);
        }

        private static void SetNativeLogLevelInternal(LoggingSeverity minSeverity) {
            SLog.L("Set native log to " + minSeverity.ToString());
            sLogLevel = minSeverity;
            WebRtcCSharp.WebRtcWrap.SetDebugLogLevel(minSeverity);
        }

        public string[] GetVideoDevices()
        {
            return NativeFactory.GetVideoDevices().ToArray();
        }


        public virtual ICall CreateCall(NetworkConfig inConfig)
        {
            Base.CommonNetworkConfig config = InitConfig(inConfig);

            NativeWebRtcCall call = new NativeWebRtcCall(this, config);
            mCalls.Add(call);
            return call;
        }



        public virtual ICall CreateCall(NetworkConfig inConfig, Base.IBasicNetwork signalingNetwork) {
            
            Base.CommonNetworkConfig config = new Base.CommonNetworkConfig(inConfig);
            config.SignalingNetwork = signalingNetwork;
            NativeWebRtcCall call = new NativeWebRtcCall(this, config);
            mCalls.Add(call);
            return call;
        }

        public virtual IMediaNetwork CreateMediaNetwork(NetworkConfig inConfig)
        {
            if (IsInitialized == false)
            {
                throw new InvalidOperationException("Factory is not initialized. Make sure Initialize is called before first use and that it returned true!");
            }            
            
            NativeMediaNetwork network = new NativeMediaNetwork(InitConfig(inConfig), this);
            mNetworks.Add(network);
            return network;
        }



        [Obsolete("Use CreateMediaNetwork with NetworkConfig or CommonNetworkConfig. Set iceServers via NetworkConfig.IceServers.")]
        public virtual IMediaNetwork CreateMediaNetwork(Base.SignalingConfig signalingConfig, IceServer[] iceServers)
        {
            //it's easier to stay backwards compatible if the new config does have the same values.
            //NetworkConfig needs to be converted to SignalingConfig

            if (signalingConfig.KeepSignalingAlive)
            {
                SLog.L("Creating MediaNetwork with experimental flag KeepSignalingAlive=true", LOG_TAG);
            }

            if (iceServers == null)
                iceServers = new IceServer[0];
            signalingConfig.IceServers = new List<IceServer>(iceServers);

            return CreateMediaNetwork(signalingConfig);
        }



        [Obsolete("Use CreateBasicNetwork with NetworkConfig")]
        public IWebRtcNetwork CreateBasicNetwork(string urlOrConfig, IceServer[] urls = null)
        {
            if (IsInitialized == false)
            {
                throw new InvalidOperationException("Factory is not initialized. Make sure Initialize is called before first use and that it returned true!");
            }
            if (urls == null)
                urls = new IceServer[0];
            //it's easier to stay backwards compatible if the new config does have the same values.
            //NetworkConfig needs to be converted to SignalingConfig            
            NetworkConfig config = new NetworkConfig();
            config.SignalingUrl = urlOrConfig;
            config.IceServers.AddRange(urls);
            return CreateBasicNetwork(config);
        }



        public IWebRtcNetwork CreateBasicNetwork(NetworkConfig inConfig)
        {
            if (IsInitialized == false)
            {
                throw new InvalidOperationException("Factory is not initialized. Make sure Initialize is called before first use and that it returned true!");
            }

            NativeWebRtcNetwork network = new NativeWebRtcNetwork(InitConfig(inConfig), this);
            mNetworks.Add(network);
            return network;
        }

        protected internal virtual void OnCallDisposed(NativeWebRtcCall call)
        {
            mCalls.Remove(call);
            if (mCalls.Count == 0)
            {
                if (LastCallDisposed != null)
                    LastCallDisposed();
            }
        }

        public void OnNetworkDestroyed(Base.IBasicNetwork network)
        {
            mNetworks.Remove(network);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                SLog.L("Disposing factory. Cleaning up calls.", LOG_TAG);
                //dispose all remaining calls
                foreach (NativeWebRtcCall call in mCalls.ToArray())
                {
                    call.Dispose();
                }
                mCalls.Clear();

                foreach(var network in mNetworks.ToArray())
                {
                    network.Dispose();
                }
                mNetworks.Clear();

                if(mVideoInput != null)
                {
                    mVideoInput.Dispose();
                }
                mVideoInput = null;


                if (mFactory != null)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    //this is a rather dirty way to ensure all other ref types in this object were collected first.
                    mFactory.Dispose();                    
                    SLog.L("Destroyed internal factory.", LOG_TAG);
                    Interlocked.Decrement(ref sActiveInstances);
                    mFactory = null;
                }
                SLog.L("Factory disposed.", LOG_TAG);
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        public bool CanSelectVideoDevice()
        {
            return true;
        }

        public static string GetVersion()
        {
            return typeof(NativeWebRtcNetwork).Assembly.GetName().Version?.ToString() ?? "";
        }
        //Version of the wrapper lib
        public static string GetWrapperVersion()
        {
            TryStaticInit();
            return WebRtcCSharp.WebRtcWrap.GetVersion();
        }
        //Version of the native lib
        public static string GetWebRtcVersion()
        {
            TryStaticInit();
            return WebRtcCSharp.WebRtcWrap.GetWebRtcVersion();
        }

        public Base.IDataPeer CreateDataPeer(Base.PeerConfig config)
        {
            var peer = new InternalDataPeer(this, config);
            if (peer.SetupPeer(config.IceServers.ToArray()) == false) {
                peer.Dispose();
                return null;
            }
            return peer;
        }

        public Base.IMediaPeer CreateMediaPeer(Base.PeerConfig peerConfig, MediaConfig mediaConfig)
        {
            var result = new InternalMediaPeer(this, mediaConfig, peerConfig);
            if (result.SetupPeer(peerConfig.IceServers.ToArray()) == false)
            {
                result.Dispose();
                return null;
            }
            return result;
        }

        public void CreateMediaStream(MediaConfig config, Base.SLogger baseLogger, Action<Base.IInternalMediaStream, string> result)
        {
            var stream = new InternalMediaStream(this, config, baseLogger);
            string errorMessage;
            if(stream.Setup(out errorMessage))
            {
                errorMessage = null;
            }
            result(stream, errorMessage);
        }
    }
}
