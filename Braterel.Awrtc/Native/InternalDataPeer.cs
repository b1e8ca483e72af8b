using System;
using System.Linq;
using System.Text;

using Braterel.Awrtc.Base;
using WebRtcCSharp;

namespace Braterel.Awrtc.Native
{
    /// <summary>
    /// Data-only peer around the native PollingPeer. Update polls the native connection state,
    /// reacts to each change once, and drains messages and signaling.
    /// </summary>
    public class InternalDataPeer : AWebRtcPeer, IDataPeer
    {
        protected NativeAwrtcFactory Factory { get { return mFactory; } }

        /// <summary>
        /// Max connection the native peer will try before deciding it lost connection.
        /// Note that this is the native side value. It usually means ice restarts.
        /// 
        /// To run a connection timeout from the managed side use DirectConnectionTimeout
        /// instead.
        /// </summary>
        public readonly int MAX_ICE_RESTART;
        /// <summary>
        /// ICE restarts are used only when MaxIceRestart is above 0. Otherwise any disconnect or
        /// timeout ends the peer.
        /// </summary>
        public readonly bool mUseIceRestart;

        private int mRetries;
        /// <summary>
        /// The constructor always replaces this default with the config value.
        /// </summary>
        private int mDirectConnectionTimeout = 15000;
        private DateTime mConnectionTimer = new DateTime();

        private bool mIsOfferer;
        /// <summary>
        /// -1 means the channel is not identified yet, or no longer exists after Cleanup. SendData
        /// and GetBufferedAmount refuse to work until both indices are set.
        /// </summary>
        private int mUnreliableDc = -1;
        private int mReliableDc = -1;

        protected PollingPeer mPeer;
        /// <summary>
        /// Last native state seen. Changes are detected by comparing it with GetConnectionState on
        /// each Update.
        /// </summary>
        private PollingPeer.ConnectionState mState;

        /// <summary>
        /// The factory that created this peer.
        /// </summary>
        protected NativeAwrtcFactory mFactory;

        /// <summary>
        /// The config with which the factory created this peer instance
        /// Note that there was no validity check done.
        /// </summary>
        protected Braterel.Awrtc.Base.PeerConfig mPeerConfig;


        public InternalDataPeer(NativeAwrtcFactory factory, Braterel.Awrtc.Base.PeerConfig config)
            : base(config.BaseLogger, config.Id)
        {
            mFactory = factory;
            mPeerConfig = config;
            MAX_ICE_RESTART = config.MaxIceRestart;
            mUseIceRestart = MAX_ICE_RESTART > 0;
            mDirectConnectionTimeout = config.DirectConnectionTimeout;

            L("New peer created using PeerConfig: " + config);
        }


        #region setup
        protected override bool ForwardSetupPeer(IceServer[] lIceServers)
        {
            WebRtcCSharp.MediaConfig constraints = new WebRtcCSharp.MediaConfig();
            // Audio and video are off because this peer only carries data channels.
            constraints.audio = false;
            constraints.video = false;

            WebRtcCSharp.PeerConfig configuration = CreatePeerConfig(lIceServers);

            SLog.L("Creating native data peer using config: " + ToLog(configuration), AWebRtcPeer.LOGTAG);
            PollingPeer peer = CreatePollingPeer(configuration, constraints);
            if (peer != null)
            {
                mPeer = peer;
                return true;
            }
            return false;
        }

        protected PollingPeer CreatePollingPeer(WebRtcCSharp.PeerConfig config, WebRtcCSharp.MediaConfig mediaConfig)
        {
            //forgive me lord this thing should be copied!
            WebRtcCSharp.PeerIdentity identity = new WebRtcCSharp.PeerIdentity();
            // The identity is written into the config object passed in, before the native peer is
            // created from it.
            identity.groupId = mPeerConfig.GroupId;
            identity.peerId = mPeerConfig.Id;
            config.identity = identity;

            return mFactory.NativeFactory.CreatePollingPeer(config, mediaConfig, mUseIceRestart);
        }
        #endregion setup

        #region signaling

        protected override void ForwardSignalingToPeer(string msg)
        {
            //note yes we could update the state here. Since signaling should be deterministic though
            //it was done at the end of the update method
            if (mInActiveRoleNegotiation == true)
            {
                //neither side received the accept or reject message
                // -> the remote side ignored the request
                // -> this is a deterministic state, meaning both sides faild to get the request
                //    if not something is broken.

                //both side revert to the active state.
                //the initiaitor send the offer

                mInActiveRoleNegotiation = false;
            }
            //forward the message
            mPeer.AddSignalingMessage(msg);
        }
        /// <summary>
        /// The channels are created before the offer so the first offer already includes them.
        /// </summary>
        protected override void ForwardStartSignaling()
        {
            CreateDataChannels();
            CreateOffer();
        }


        /// <summary>
        /// Create both data channels
        /// </summary>
        protected virtual void CreateDataChannels()
        {
            mPeer.CreateDataChannel(AWebRtcPeer.sLabelReliable, true);
            mPeer.CreateDataChannel(AWebRtcPeer.sLabelUnreliable, false);
        }

        /// <summary>
        /// Waits for data channels to be established.
        /// Converts the result to match our internal indices.
        /// </summary>
        /// <returns></returns>
        protected virtual bool TryCompleteDcInit()
        {
            // Nothing happens until both channels are open. Their native indices are mapped by
            // label because their order is not fixed.
            if(mPeer.CountOpenedDataChannels() == 2)
            {
                string label0 = mPeer.GetDataChannelLabel(0);
                string label1 = mPeer.GetDataChannelLabel(1);

                if (label0 == sLabelReliable && label1 == sLabelUnreliable)
                {
                    mReliableDc = 0;
                    mUnreliableDc = 1;
                } else if (label1 == sLabelReliable && label0 == sLabelUnreliable)
                {
                    mReliableDc = 1;
                    mUnreliableDc = 0;
                } else
                {
                    // Unknown labels are fatal. Signaling is marked failed and the native peer is
                    // destroyed.
                    LE("Fatal error: Data Channels labeled wrong. ");
                    UpdateSignalingState(PeerSignalingState.Failed);
                    Cleanup();
                    return false;
                }
                return true;
            }
            return false;
        }
        protected void CreateOffer()
        {
            // Remembering the offerer role lets a later disconnect decide which side sends the
            // restart offer.
            mInActiveRoleNegotiation = false;
            mIsOfferer = true;
            mPeer.CreateOffer();
        }

        private void TriggerIceRestart()
        {
            // restart ice with new keys
            mPeer.RestartIce();

            // The new offer after the ICE restart is what the waiting answerer in OnDisconnected
            // expects.
            CreateOffer();
        }

        #endregion signaling

        #region peer management
        /// <summary>
        /// Does nothing once mPeer is null. Otherwise the state moves to Closing, then to Closed
        /// after the native close and cleanup.
        /// </summary>
        private void Cleanup()
        {
            if (mPeer != null)
            {
                L("Destroying the native peer");
                UpdateConnectionState(PeerConnectionState.Closing);
                mPeer.Close();
                //memory clean up
                mPeer.Cleanup();
                mPeer = null;
                mReliableDc = -1;
                mUnreliableDc = -1;
                L("Native peer destroyed");
                UpdateConnectionState(PeerConnectionState.Closed);
            }
        }

        protected override void ForwardOnDispose()
        {
            Cleanup();
        }
        private void SetSignalingCompleted()
        {
            UpdateSignalingState(PeerSignalingState.Successful);
            UpdateConnectionState(PeerConnectionState.Connected);
        }
        #endregion peer management

        #region connection state management
        /// <summary>
        /// Called when a connection attempt starts.
        /// May be called multiple times during the liftime of a PollingPeer. Note though that there
        /// is a 1:1 relation between PollingPeer and WebRtcPeerConnection. So this means new connection
        /// attempts of new WebRtcPeerConnection instances created internally.
        /// </summary>
        private void OnConnecting()
        {
            mConnectionTimer = AwrtcTime.Now;
        }

        /// <summary>
        /// Called when the PollingPeer managed to create a working connection.
        /// May by called multiple times during the lifetime of a PollingPeer.
        /// </summary>
        private void OnConnected()
        {
            //once connected, any following signaling uses role negotiation
            //and the retry counter starts over.
            mUseRoleNegotiation = true;
            mRetries = 0;
        }

        private void OnDisconnected(string reason)
        {

            if (mUseIceRestart == false)
            {
                //disconnect by default
                OnConnectionFailed("OnDisconnected " + reason);
                //do not start a direct reconnect because the init will
                //take too long in case there is no server reachable
                //re-connect should just be triggered by the user
            }
            else
            {
                // With MAX_ICE_RESTART = 2, the first and second disconnects restart ICE. The
                // third makes mRetries 3, which exceeds 2, so the connection fails.
                mRetries++;

                if (mRetries > MAX_ICE_RESTART)
                {
                    //stop
                    OnConnectionFailed("max connection attempts");
                    return;
                }

                if (mIsOfferer == true)
                {
                    //start re-negotiation of all settings
                    L("Connection failed. Sending out new offer " + mRetries);
                    TriggerIceRestart();
                }
                else
                {
                    //the peer performs the ice restart. Wait for the new offer
                    L("Connection failed. Waiting for a new offer." + mRetries);
                }
                // Restarts the timer used by the Connecting-state timeout check in Update.
                OnConnecting();
            }
        }

        private void OnConnectionFailed(string reason)
        {
            L("OnConnectionFailed: " + reason);
            //the connection timed out. Whatever we tried doesn't work at this point
            //and there is no point in trying to reconnect.
            //if the peer times out during signaling this can end up
            //in a strange connection state. therefore the peer must be killed.
            //note: this does not guarantee two peers connected to each other.
            //as one client may time out because its unresponsive during connection
            if (SignalingState == PeerSignalingState.InSignaling)
            {
                L("Peer switched to closed state during signaling. Switching signaling state to failed as well.");
                UpdateSignalingState(PeerSignalingState.Failed);
            }
            Cleanup();
        }


        //per spec:
        //The negotiationneeded event will fire when a migration to "negotiate" state is made (a "negotiation") and in subsequent situations when additional negotiations are required.
        //which means really just once at the start.
        private void OnNegotiationNeeded()
        {
            //if we get this event we just have to create a new offer. So typically only the offer
            //will get this event.
            L("OnNegotiationNeeded: renegotiating signaling roles due to");
            NegotiateSignaling();
        }

        #endregion connection state management
        #region update & messaging
        public override void Update()
        {
            if (mPeer == null)
                return;

            mPeer.Update();

            // Each native state change is handled only once, on the Update where it first appears.
            PollingPeer.ConnectionState current = mState;
            var nativeCon = mPeer.GetConnectionState();
            if (current != nativeCon) {
                L("Native peer switched from " + current + " to " + nativeCon);
                mState = nativeCon;
                if (nativeCon == PollingPeer.ConnectionState.Connecting)
                {
                    OnConnecting();
                }
                else if (nativeCon == PollingPeer.ConnectionState.Connected)
                {
                    OnConnected();
                }
                else if (nativeCon == PollingPeer.ConnectionState.Disconnected)
                {
                    //off spec it would be nice if we would call NegotiateSignaling from here
                    //as the docs say
                    /*Peer B gets oniceconnectionstatechange with state disconnected, calls connection.restartIce(), and reports its new offer (which is the same offer A saw earlier) to signaling server. Signaling server forwards it, Peer A gets it.*/
                    //but it probably will not work. The peer connection is updated for new ice candidates
                    //but for the signaling state this doesn't work as both have already agreed on roles
                    //and won't negotiate about that again. The peer is stuck afterwards as both refuse
                    //new offers.

                    //start ice restart
                    OnDisconnected("native peer reported ConnectionState.Disconnected");
                }
                else if (nativeCon == PollingPeer.ConnectionState.Failed)
                {
                    OnConnectionFailed("native peer destroyed");
                    //direct cleanup so latest messages are not sent
                    //as they may cause errors. Someone may have "nexted"
                    //the peer.
                    return;
                }
            }

            // Channels may still be opening after the native side connects. This is retried on
            // every Update until TryCompleteDcInit succeeds.
            if (mState == PollingPeer.ConnectionState.Connected 
                && ConnectionState == PeerConnectionState.NotConnected)
            {
                if(TryCompleteDcInit())
                {
                    SetSignalingCompleted();
                }
            }

            if(mState == PollingPeer.ConnectionState.Connecting)
            {
                //direct connection timeout check
                int timeoutMs = (int)(AwrtcTime.Now - mConnectionTimer).TotalMilliseconds;
                if(timeoutMs > mDirectConnectionTimeout)
                {
                    // Without ICE restart this destroys the peer. With ICE restart it uses up one
                    // retry.
                    OnDisconnected("connection timeout after " + timeoutMs + " ms");
                }
            }


            //during connected we can handle messages. Signaling events are handled whenever the peer exists
            if (mPeer != null)
            {
                if (mState == PollingPeer.ConnectionState.Connected)
                {
                    //check all new messages
                    int index = -1;
                    // One native buffer is reused for every message. ToMessageDataBuffer copies
                    // each message out before the next dequeue overwrites it.
                    MessageBuffer msgBuffer = WebRtcWrap.Alloc(0);
                    bool reliable = false;
                    //Data Channels
                    while (mPeer.DequeueDataChannelMessage(ref index, msgBuffer))
                    {
                        reliable = false;
                        // Any index other than the reliable channel is treated as unreliable.
                        if(mReliableDc == index)
                        {
                            reliable = true;
                        }
                        EnqueueOutgoingEvent(reliable, ToMessageDataBuffer(msgBuffer));
                    }
                    msgBuffer.Dispose();
                    //check for new role negotiation start
                    //per spec:
                    //The negotiationneeded event will fire when a migration to "negotiate" state is made (a "negotiation") and in subsequent situations when additional negotiations are required.
                    //which means really just once at the start.
                    if (mPeer.DequeueNegotiationNeeded())
                    {
                        OnNegotiationNeeded();
                    }
                }
                //Signaling
                while (mPeer.HasSignalingMessage())
                {
                    //forward all messages
                    string msg = mPeer.DequeueSignalingMessage();
                    EnqueueOutgoingSignaling(msg);
                }
            }
        }

        private MessageDataBuffer ToMessageDataBuffer(MessageBuffer buff)
        {
            ByteArrayBuffer buffer = ByteArrayBuffer.Get((int)buff.size(), false);
            //copy the bits
            WebRtcWrap.Copy(buff, buffer.Buffer, buff.size());
            // Readers must use ContentLength rather than the length of Buffer.
            buffer.ContentLength = (int)buff.size();
            return buffer;
        }

        /// <summary>
        /// Returns false until both channel indices are known, so nothing is sent before the
        /// channels are mapped.
        /// </summary>
        public bool SendData(byte[] data, int offset, int length, bool reliable)
        {
            if (mReliableDc != -1 && mUnreliableDc != -1)
            {
                int idx = mUnreliableDc;
                if (reliable)
                {
                    idx = mReliableDc;
                }
                return mPeer.Send(idx, data, (uint)offset, (uint)length);

            }
            return false;
        }

        public int GetBufferedAmount(bool reliable)
        {
            if (mReliableDc != -1 && mUnreliableDc != -1)
            {
                int idx = mUnreliableDc;
                if (reliable)
                {
                    idx = mReliableDc;
                }
                return mPeer.GetBufferedAmount(idx);
            }
            // -1 means the channels are not ready, which is different from 0 bytes buffered.
            return -1;
        }


        #endregion update & messaging

        protected static string ToLog(WebRtcCSharp.PeerConfig configuration)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("servers: [");
            foreach (WebRtcCSharp.IceServer server in configuration.servers)
            {
                sb.Append("urls: [");
                foreach (string url in server.urls)
                {
                    sb.Append(url);
                    sb.Append(", ");
                }
                sb.Append("]");

                sb.Append(", ");
                sb.Append("username:");
                sb.Append(server.username);
                sb.Append(", ");
                sb.Append("password:");
                // The password is masked unless it is empty.
                sb.Append(string.IsNullOrEmpty(server.password) ? server.password : "***");
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// Create a peer config from the given WebRtcNetwork config
        /// </summary>
        /// <param name="lIceServers"></param>
        /// <returns></returns>
        protected WebRtcCSharp.PeerConfig CreatePeerConfig(IceServer[] lIceServers)
        {
            WebRtcCSharp.PeerConfig configuration = new WebRtcCSharp.PeerConfig();
            foreach (IceServer ice in lIceServers)
            {
                WebRtcCSharp.IceServer server = new WebRtcCSharp.IceServer();
                foreach (string url in ice.Urls)
                {
                    //we only allow correct urls.
                    if (url.StartsWith("stun:") || url.StartsWith("turn:") || url.StartsWith("turns:"))
                    {
                        server.urls.Add(url);
                    }
                    else
                    {
                        LW(url + " url ignored. Ice server urls must start with stun: turn: or turns:! ");
                    }
                }
                // A server whose URLs were all rejected is skipped completely, credentials
                // included.
                if (server.urls.Count > 0)
                {
                    // An empty username or credential is left unset on the native server.
                    if (!string.IsNullOrEmpty(ice.Username))
                    {
                        server.username = ice.Username;
                    }
                    if (!string.IsNullOrEmpty(ice.Credential))
                    {
                        server.password = ice.Credential;
                    }

                    configuration.servers.Add(server);
                }
            }

            return configuration;
        }

       
    }
}
