using Braterel.Awrtc.Base;
using System;

namespace Braterel.Awrtc.Native
{
    /// <summary>
    /// Implements the media networking interface for the native C++ implementation using
    /// a C# wrapper
    /// </summary>
    public class NativeMediaNetwork : AMediaNetwork, INativeMediaNetwork
    {
        /// <summary>
        /// Creates a new native network instance
        /// </summary>
        /// <param name="signalingConfig">A network config</param>
        /// <param name="factory">Factory instance that can create peers and streams</param>
        public NativeMediaNetwork(CommonNetworkConfig signalingConfig, IAwrtcPeerFactory factory)
            : base(signalingConfig, factory)
        {
            //native network is able to compress
            //set the correct configuration state
            mConfigurationState = MediaConfigurationState.Compression;
        }

        protected override void CreateLocalStream(MediaConfig config, Action<IInternalMediaStream, string> result)
        {
            Factory.CreateMediaStream(config, mLog, result);
        }

        protected override IDataPeer CreatePeer(int id)
        {
            // Each peer gets its own config that carries both the connection id and this network's
            // Id.
            PeerConfig localConfig = new PeerConfig(mNetworkConfig, mLog, id, Id);
            IMediaPeer peer = Factory.CreateMediaPeer(localConfig, mConfig);
            if (null == peer)
            {
                //creation failed
                return null;
            }
            else
            {
                if (mLocalMediaStream != null)
                {
                    //add the current image stream before any connection is initiated
                    //this is important so that the stream is detected correctly when doing the initial webrtc 
                    //negotiation steps
                    AddLocalStreamTo(peer);
                }
                return peer;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override bool IsMute()
        {
            // With no local stream the network reports itself as muted, so a missing stream looks
            // the same as an explicitly muted one.
            return (mLocalMediaStream == null || mLocalMediaStream.IsMute());
        }

        public override void SetMute(bool value)
        {
            // Without a local stream the value is dropped here, not kept for a stream created
            // later.
            if (mLocalMediaStream != null)
                mLocalMediaStream.SetMute(value);
        }

        public virtual AudioFrames DequeueAudioFrames(ConnectionId id)
        {
            IDataPeer peer;
            //get exisiting peer
            if (TryGetPeer(id, out peer))
            {
                InternalMediaPeer mediaPeer = peer as InternalMediaPeer;
                if (null != mediaPeer)
                {
                    return mediaPeer.DequeueAudioFrames();
                }
            }
            // Null covers both an unknown id and a peer that is not an InternalMediaPeer.
            return null;
        }
        public void RequestStats()
        {
            foreach (var pair in mEndpoints)
            {
                (pair.Value.Peer as InternalMediaPeer).RequestStats();
            }
        }
        public virtual RtcEvent DequeueRtcEvent()
        {
            foreach (var pair in mEndpoints)
            {
                // Returns at most one event per call, taken from the first endpoint in enumeration
                // order that has one, so draining all events takes repeated calls until null comes
                // back.
                var rtcEvent = (pair.Value.Peer as InternalMediaPeer).DequeueEvent();
                if (null != rtcEvent)
                {
                    //add mandatory connection id

                    rtcEvent.ConnectionId = pair.Key;
                    return rtcEvent;
                }
            }

            return null;
        }

    }
}
