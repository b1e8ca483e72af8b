/*
 * Adds a local audio/video stream and access to remote media to the peer network. Configure
 * deep-copies the media settings, detaches and disposes any previous local stream, and asks the
 * subclass through CreateLocalStream to build a new one. The subclass reports back through
 * OnCreateLocalStreamReturn, which records the outcome in the configuration state and, on success,
 * hands the stream to every current peer. Frame, volume and track queries route by connection id:
 * ConnectionId.INVALID selects the local stream, and any other id selects the remote stream of the
 * matching peer.
 */
namespace Braterel.Awrtc.Base
{
    public abstract class AMediaNetwork
        : AWebRtcNetwork
        , IMediaNetwork
    {
        /// <summary>
        /// Owned by this network: a replaced stream and the stream left at disposal are disposed
        /// here, while peers only receive it through AddLocalStream and give it up through
        /// RemoveLocalStream.
        /// </summary>
        protected IInternalMediaStream mLocalMediaStream;

        /// <summary>
        /// Moves from NotStarted to Processing in Configure, then to Successful or Failed when the
        /// creation callback runs; ResetConfiguration returns it to NotStarted.
        /// </summary>
        protected MediaConfigurationState mConfigurationState;
        /// <summary>
        /// Written only on failure, as a fixed prefix followed by the error text from the stream
        /// creator.
        /// </summary>
        protected string mConfigurationError;

        /// <summary>
        /// Starts as MediaConfig.DefaultOff, so a network that is never configured still holds a
        /// config value rather than null.
        /// </summary>
        protected MediaConfig mConfig = MediaConfig.DefaultOff;

        public AMediaNetwork(CommonNetworkConfig signalingConfig, IAwrtcPeerFactory factory)
            : base(signalingConfig, factory)
        {
            mConfigurationState = MediaConfigurationState.NotStarted;
        }

        /// <summary>
        /// The implementation must eventually call result with either a stream and a null or empty
        /// error, or with an error text; a stream passed along with an error is disposed. Until
        /// then the state stays Processing and every further Configure call throws.
        /// </summary>
        protected abstract void CreateLocalStream(MediaConfig config, System.Action<IInternalMediaStream, string> result);

        /// <summary>
        /// Configure the initial network state.
        /// This should configure the default local user media stream.
        /// </summary>
        /// <param name="config"></param>
        public virtual void Configure(MediaConfig config)
        {
            // A null config throws before any state is touched.
            if(config == null)
            {
                throw new System.ArgumentNullException("config can't be null");
            }
            //Note: multiple calls are currently allowed. This should still cleanup and create a new stream if needed.
            if (this.mConfigurationState == MediaConfigurationState.Processing)
            {
                throw new System.InvalidOperationException("Can not call Configure while MediaConfigurationState is " + mConfigurationState);
            }
            // With KeepSignalingAlive off, Configure is rejected once any endpoint exists or the
            // server state is anything but Offline, so a server that is still Starting also counts
            // as in use.
            if (mNetworkConfig.KeepSignalingAlive == false)
            {
                if (mEndpoints.Count > 0 || ServerState != WebRtcNetworkServerState.Offline)
                {
                    throw new System.InvalidOperationException("Configure can only be called before use of StartServer/Connect if NetworkConfig.KeepSignalingAlive = false");
                }
            }

            // The deep copy means later changes to the caller's object do not affect the stream
            // being built or the stored settings.
            mConfig = config.DeepClone();

            SLog.L("Configure using " + mConfig);
            this.mConfigurationState = MediaConfigurationState.Processing;



            //release the local stream from the peer connections
            if (mLocalMediaStream != null)
            {
                // Peers are told to drop the stream before it is disposed and the field cleared.
                OnLocalStreamRemoval();
                mLocalMediaStream.Dispose();
                mLocalMediaStream = null;
            }

            // With neither audio nor video requested, no stream is created and the callback runs
            // at once with a null stream and a null error, ending in Successful with no local
            // stream.
            if (config.Audio || config.Video)
            {
                CreateLocalStream(mConfig, OnCreateLocalStreamReturn);
            }
            else
            {
                OnCreateLocalStreamReturn(null, null);
            }
        }
        protected void OnCreateLocalStreamReturn(IInternalMediaStream stream, string error)
        {
            // A null or empty error counts as success even when stream is null.
            if (string.IsNullOrEmpty(error))
            {
                this.mLog.L("MediaConfigurationState.Successful");
                this.mConfigurationState = MediaConfigurationState.Successful;
                if (stream != null)
                {
                    this.mLocalMediaStream = stream;
                    this.mLog.L("Adding local media stream video:" + this.mLocalMediaStream.HasVideoTrack() + " audio:" + this.mLocalMediaStream.HasAudioTrack());
                    // Only reached with a non-null stream, so this path never hands peers a null
                    // local stream.
                    OnLocalStreamAdded();
                }
            }
            else
            {
                if (stream != null)
                {
                    // A stream delivered together with an error is not kept; it is disposed here
                    // and mLocalMediaStream stays as it was.
                    stream.Dispose();
                    stream = null;
                }
                SLog.L("MediaConfigurationState.Failed " + error);
                this.mConfigurationState = MediaConfigurationState.Failed;
                this.mConfigurationError = "Failed to create a local media stream. " + error;
            }
        }

        /// <summary>
        /// Try to find a peer that is connected to this network
        /// and return it as media peer.
        /// </summary>
        /// <param name="id">The peer connection id the media stream querries over.</param>
        /// <returns>The peer will or null if not found.</returns>
        public IMediaPeer GetConnectedPeer(ConnectionId id)
        {
            IDataPeer peer;
            // Returns null both for an unknown id and for a peer that does not implement
            // IMediaPeer.
            if (TryGetPeer(id, out peer))
            {
                return peer as IMediaPeer;
            }
            return null;
        }

        /// <summary>
        /// THe local stream was created or updated.
        /// Add it to every peer
        /// </summary>
        protected virtual void OnLocalStreamAdded()
        {
            // IteratePeers yields every endpoint, including ones still in initial signaling.
            foreach (var endpoint in IteratePeers)
            {
                var peer = endpoint.Value as IMediaPeer;
                AddLocalStreamTo(peer);
            }
        }
        protected void AddLocalStreamTo(IMediaPeer anyMediaPeer)
        {
            anyMediaPeer.AddLocalStream(mLocalMediaStream);
        }
        /// <summary>
        /// The local stream will be released 
        /// </summary>
        protected virtual void OnLocalStreamRemoval()
        {
            foreach (var endpoint in IteratePeers)
            {
                var peer = endpoint.Value as IMediaPeer;
                peer.RemoveLocalStream();
            }
        }
        public MediaConfigurationState GetConfigurationState()
        {
            return mConfigurationState;
        }
        public string GetConfigurationError()
        {
            return mConfigurationError;
        }
        /// <summary>
        /// Clears only the recorded outcome; an existing local stream is neither detached nor
        /// disposed.
        /// </summary>
        public void ResetConfiguration()
        {
            this.mConfigurationError = null;
            this.mConfigurationState = MediaConfigurationState.NotStarted;
        }



        public virtual IFrame TryGetFrame(ConnectionId id)
        {
            // Returns null when there is no local stream, when the id is unknown, or when the peer
            // has no remote stream yet.
            if (id == ConnectionId.INVALID)
            {
                if (mLocalMediaStream != null)
                {
                    return mLocalMediaStream.TryGetFrame();
                }
            }
            else
            {
                IDataPeer peer;
                if (TryGetPeer(id, out peer))
                {
                    IMediaPeer mediaPeer = peer as IMediaPeer;
                    if (mediaPeer != null && mediaPeer.RemoteStream != null)
                    {
                        return mediaPeer.RemoteStream.TryGetFrame();
                    }
                }
            }
            return null;
        }
        public virtual void SetVolume(double volume, ConnectionId id)
        {

            IDataPeer peer;
            // The peer lookup runs for every id, including INVALID; when the id is INVALID, the
            // local stream is adjusted as well.
            if (TryGetPeer(id, out peer))
            {
                IMediaPeer mediaPeer = peer as IMediaPeer;
                if (mediaPeer != null && mediaPeer.RemoteStream != null)
                {
                    mediaPeer.RemoteStream.SetVolume(volume);
                }
            }

            if (id == ConnectionId.INVALID)
            {
                if (mLocalMediaStream != null)
                {
                    mLocalMediaStream.SetVolume(volume);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first and, when disposing, shuts down every endpoint, so peers
            // are removed before the local stream they were given is disposed.
            base.Dispose(disposing);
            if (disposing)
            {
                DisposeLocalStream();
            }
        }
        private void DisposeLocalStream()
        {
            if (mLocalMediaStream != null)
            {
                mLocalMediaStream.Dispose();
                mLocalMediaStream = null;
            }
        }

        /// <summary>
        /// Looks only at the remote stream; returns false when the peer is unknown, is not a media
        /// peer, or has no remote stream yet.
        /// </summary>
        public bool HasAudioTrack(ConnectionId remoteUserId)
        {
            IDataPeer peer;
            if (TryGetPeer(remoteUserId, out peer))
            {
                IMediaPeer mediaPeer = peer as IMediaPeer;
                if (mediaPeer != null && mediaPeer.RemoteStream != null)
                {
                    return mediaPeer.RemoteStream.HasAudioTrack();
                }
            }
            return false;
        }

        public bool HasVideoTrack(ConnectionId remoteUserId)
        {
            IDataPeer peer;
            if (TryGetPeer(remoteUserId, out peer))
            {
                IMediaPeer mediaPeer = peer as IMediaPeer;
                if (mediaPeer != null && mediaPeer.RemoteStream != null)
                {
                    return mediaPeer.RemoteStream.HasVideoTrack();
                }
            }
            return false;
        }

        public abstract bool IsMute();
        public abstract void SetMute(bool val);
    }
}
