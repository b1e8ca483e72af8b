/*
 * Manages a set of WebRTC peer connections that are set up through a separate signaling network.
 * Each signaling connection id maps to an EndPoint holding one peer; Connect and incoming
 * NewConnection events create endpoints. Update pumps the peers, forwards their outgoing signaling
 * text and checks their states, then drains the signaling network and feeds received signaling
 * text back into the matching peer. Results reach the caller through one event queue read with
 * Dequeue or Peek: NewConnection once a peer reports Connected, ConnectionFailed while still
 * negotiating, Disconnected afterwards, plus data messages and server events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Braterel.Awrtc.Base
{
    public abstract class AWebRtcNetwork : IWebRtcNetwork
    {
        public static readonly string LOGTAG = "AWebRtcNetwork";
        /// <summary>
        /// Shared by all instances and incremented atomically, so each network gets a distinct Id
        /// starting at 1.
        /// </summary>
        private static int sNextId = 0;

        /// <summary>
        /// Cleared in Dispose right after OnNetworkDestroyed is called on it.
        /// </summary>
        IAwrtcPeerFactory mFactory;

        /// <summary>
        /// Consolidated network configuration using default values were required.
        /// Source settings are copied so changing the original data
        /// will not have any effect.
        /// </summary>
        protected readonly CommonNetworkConfig mNetworkConfig;

        //helper for debuggin. give every instance a unique id
        protected SLogger mLog;
        int mId;

        /// <summary>
        /// Set once by Dispose; Update checks it and returns early from then on.
        /// </summary>
        bool mIsDisposed;

        public IAwrtcPeerFactory Factory
        {
            get
            {
                return mFactory;
            }
        }

        internal IBasicNetwork SignalingNetwork
        {
            get
            {
                return mNetworkConfig.SignalingNetwork;
            }
        }
        /// <summary>
        /// Returns null when no peer can be built; TestValidity and AddNewEndpoint both treat null
        /// as failure. The argument is the signaling connection id's number, or 0 for the
        /// constructor's test peer.
        /// </summary>
        protected abstract IDataPeer CreatePeer(int id);

        /// <summary>
        /// Events for the caller, filled by UpdatePeers, UpdateSignalingNetwork,
        /// ConnectionEstablished, InitialSignalingFailed and HandleDisconnect, and drained by
        /// Dequeue.
        /// </summary>
        private Queue<NetworkEvent> mEvents = new Queue<NetworkEvent>();
        /// <summary>
        /// One entry per signaling connection id, whether the peer is still signaling or fully
        /// connected; AMediaNetwork.Configure reads its Count.
        /// </summary>
        internal Dictionary<ConnectionId, EndPoint> mEndpoints = new Dictionary<ConnectionId, EndPoint>();

        /// <summary>
        /// Enumerates the live dictionary lazily, so endpoints must not be added or removed while
        /// iterating; UpdatePeers collects closed endpoints first for this reason.
        /// </summary>
        protected internal IEnumerable<EndPoint> IterateEndpoints
        {
            get
            {
                foreach (var endpoint in mEndpoints.Values)
                {
                    yield return endpoint;
                }
            }
        }
        /// <summary>
        /// Gets all connected peers
        /// </summary>
        protected internal IEnumerable<KeyValuePair<ConnectionId, IDataPeer>> IteratePeers
        {
            get
            {
                foreach (var endpoint in mEndpoints)
                {
                    // Pairs each id with its endpoint's peer, whatever that endpoint's signaling
                    // state.
                    yield return new KeyValuePair<ConnectionId, IDataPeer>(endpoint.Key, endpoint.Value.Peer);
                }
            }
        }


        protected internal bool TryGetPeer(ConnectionId id, out IDataPeer peer)
        {
            // peer is null whenever false is returned.
            peer = null;

            EndPoint peerInfo;

            bool result = mEndpoints.TryGetValue(id, out peerInfo);
            if (result)
            {
                peer = peerInfo.Peer;
            }
            return result;
        }

        protected internal bool TryGetEndpoint(ConnectionId id, out EndPoint ep)
        {
            return mEndpoints.TryGetValue(id, out ep);
        }

        WebRtcNetworkServerState mServerState = WebRtcNetworkServerState.Offline;

        protected WebRtcNetworkServerState ServerState
        {
            get { return mServerState; }
        }

        public int Id
        {
            get { return mId; }
        }

        protected internal AWebRtcNetwork(CommonNetworkConfig signalingConfig, IAwrtcPeerFactory factory)
        {
            if (signalingConfig == null)
            {
                throw new System.ArgumentNullException("signalingConfig must not be null");
            }
            if (signalingConfig.SignalingNetwork == null)
            {
                throw new System.ArgumentNullException("SignalingNetwork must not be null");
            }
            if (signalingConfig.IceServers == null)
            {
                throw new System.ArgumentNullException("urls must not be null");
            }
            if (factory == null)
            {
                throw new System.ArgumentNullException("factory must not be null");
            }

            mFactory = factory;
            // The first instance gets 1 and the second 2, giving the log tags AWebRtcNetwork1 and
            // AWebRtcNetwork2.
            mId = Interlocked.Increment(ref sNextId);
            mLog = new SLogger(LOGTAG + mId);

            mNetworkConfig = new CommonNetworkConfig(signalingConfig);

            // Only a WebsocketNetwork gets this network's logger attached; other signaling
            // networks are used unchanged.
            if(mNetworkConfig.SignalingNetwork is WebsocketNetwork web)
            {                
                //forward logger to websocket network
                web.AttachBaseLogger(mLog);
            }
   
            //see if the configured urls can be used
            if (TestValidity() == false)
            {
                // TestValidity builds and disposes one peer with the copied settings; if no peer
                // can be built, construction fails here instead of on the first connection.
                throw new System.ArgumentException("Unable to create a peer using the given IceServers. Check if the URL's are correctly formatted (e.g. starting with turn: or stun:)");
            }
            
            mLog.L("AWebRtcNetwork created using: " + mNetworkConfig.ToString());
        }

        /// <summary>
        /// Creates and disposes a test peer to check if the configuration can be used
        /// </summary>
        /// <returns>false if no peer could be created</returns>
        private bool TestValidity()
        {
            IDataPeer testPeer = CreatePeer(0);
            if (testPeer == null)
            {
                return false;
            }
            testPeer.Dispose();
            return true;
        }
        /// <summary>
        /// Starts the signaling server
        /// </summary>
        public void StartServer(string address = null)
        {
            // The state becomes Online or Offline only later, when UpdateSignalingNetwork sees
            // ServerInitialized or ServerInitFailed.
            mServerState = WebRtcNetworkServerState.Starting;
            mNetworkConfig.SignalingNetwork.StartServer(address);
        }
        /// <summary>
        /// Stops the signaling server
        /// </summary>
        public void StopServer()
        {
            // Does not change mServerState itself; it returns to Offline when the signaling
            // network reports ServerClosed. From Offline nothing is sent.
            if(mServerState == WebRtcNetworkServerState.Starting)
            {
                mNetworkConfig.SignalingNetwork.StopServer();
            }
            else if(mServerState == WebRtcNetworkServerState.Online)
            {
                mNetworkConfig.SignalingNetwork.StopServer();
            }
            else
            {
                //do nothing. stopping isn't needed
            }
        }

        public ConnectionId Connect(string address)
        {
            // Returns ConnectionId.INVALID when no peer could be created; otherwise it returns the
            // signaling network's id, and NewConnection for that id is queued only after the peer
            // connects.
            var endpoint = AddOutgoingConnection(address);
            if (endpoint != null)
            {
                return endpoint.ConnectionId;
            }
            return ConnectionId.INVALID;
        }

        public bool Dequeue(out NetworkEvent evt)
        {
            if (mEvents.Count > 0)
            {
                evt = mEvents.Dequeue();
                return true;
            }

            // On an empty queue, evt is a default event and false is returned, so callers loop
            // until false.
            evt = new NetworkEvent();
            return false;
        }

        public bool Peek(out NetworkEvent evt)
        {
            if (mEvents.Count > 0)
            {
                evt = mEvents.Peek();
                return true;
            }
            evt = new NetworkEvent();
            return false;
        }

        public void Flush()
        {
            mNetworkConfig.SignalingNetwork.Flush();
        }

        public bool SendData(ConnectionId id, byte[] data, int offset, int length, bool reliable)
        {
            // Checks run in order. For data of length 10, offset 10 fails the offset check, offset
            // 8 with length 4 fails the bounds check because 8 + 4 = 12 > 10, and offset 6 with
            // length 4 passes.
            if (data == null || data.Length == 0 || length == 0)
            {
                mLog.LW("Invalid SendData argument: pointer null or length zero");
                return false;
            }
            if (offset < 0 || offset >= data.Length)
            {
                mLog.LW("Invalid SendData argument: invalid offset");
                return false;
            }
            if (data.Length < offset + length)
            {
                mLog.LW("Invalid SendData argument: offset and length not within bounds of the data buffer!");
                return false;
            }

            IDataPeer peer = null;
            if (TryGetPeer(id, out peer))
            {
                // The result is whatever the peer reports; unknown ids give false.
                return peer.SendData(data, offset, length, reliable);
            }
            mLog.LW("unknown connection id");
            return false;
        }

        public int GetBufferedAmount(ConnectionId id, bool reliable)
        {
            IDataPeer peer = null;
            if (TryGetPeer(id, out peer))
            {
                return peer.GetBufferedAmount(reliable);
            }
            mLog.LW("unknown connection id");
            // -1 signals an unknown connection id.
            return -1;
        }

        public void Disconnect(ConnectionId id)
        {
            IDataPeer peer;
            if (TryGetPeer(id, out peer))
            {
                // Disconnected is queued for this id even if the peer was still negotiating,
                // unlike the ConnectionFailed path.
                HandleDisconnect(id);
            }
        }

        public virtual void Update()
        {
            // After Dispose, no peers or signaling are pumped.
            if (mIsDisposed)
            {
                mLog.LW("Updated called after network disposed.");
                return;
            }
            //update all peers
            UpdatePeers();
            // Order matters within one call. Peer events and closures are handled first, then
            // outgoing signaling and state checks on the remaining endpoints, and only then new
            // signaling input. Text handed to a peer here can therefore be answered on the
            // signaling connection on the next Update at the earliest.
            CheckSignalingState();
            //update signaling
            UpdateSignalingNetwork();
        }

        public void Shutdown()
        {
            // A snapshot is taken because InitialSignalingFailed removes entries, and enumerating
            // the dictionary while it changes would throw.
            var peers = mEndpoints.ToArray();
            //stop the signaling of all endpoints that are still in the signaling phase
            foreach (var item in peers)
            {
                if (item.Value.InInitialSignaling)
                {
                    // Endpoints still negotiating report ConnectionFailed with the shutdown error
                    // and are removed here, so the following Disconnect loop reaches only
                    // connected ones and reports Disconnected for them.
                    InitialSignalingFailed(item.Key, new ErrorInfo(ErrorInfo.CONNECTION_FAILED_DUE_TO_SHUTDOWN));
                }
            }
            //disconnect all. this will cause the removal of the signaling connection even if the network is 
            //set to keep the connections open.
            //we are shutting down - we don't want the connections to live anymore.
            foreach (var item in mEndpoints.Keys.ToArray())
            {
                Disconnect(item);
            }
            //server shouldn't accept new connections
            StopServer();
            //shutdown and guarantee the isignaling network was disposed
            mNetworkConfig.SignalingNetwork.Shutdown();
            // Dispose follows Shutdown in every case, so the signaling network cannot be used
            // again after this network shuts down.
            mNetworkConfig.SignalingNetwork.Dispose();
        }

        void CheckSignalingState()
        {
            // Keys are copied because each failure branch removes the endpoint from mEndpoints
            // during the loop.
            foreach (var item in mEndpoints.Keys.ToArray())
            {
                EndPoint ep;
                if (TryGetEndpoint(item, out ep))
                {
                    //send any outstanding messages from the connection
                    string msg;
                    // Every pending outgoing signaling text is sent reliably over the signaling
                    // connection with the same id; null and empty strings are logged and dropped.
                    while (ep.Peer.DequeueSignalingMessage(out msg))
                    {
                        if (msg == null)
                        {
                            mLog.LW("Peer returned invalid signaling message: null");
                        }
                        else if (msg == "")
                        {
                            mLog.LW("Peer returned invalid signaling message: empty string");
                        }
                        else
                        {
                            var buffer = StringToBuffer(msg);
                            //if we loose this connection id are also loosing the peer
                            mNetworkConfig.SignalingNetwork.SendData(item, buffer.Buffer, buffer.Offset, buffer.ContentLength, true);
                            buffer.Dispose();
                        }
                    }

                    //check how long the peer is still in signaling
                    int signalingDuration = ep.SignalingDuration;

                    //check states. this doesn't use the event system to decide
                    if (ep.Peer.ConnectionState == PeerConnectionState.Connected && ep.InInitialSignaling)
                    {
                        mLog.L("New peer " + ep.Peer.LocalId + " connection established. Signaling succeeded.");
                        ConnectionEstablished(ep);
                    }
                    else if (ep.Peer.SignalingState == PeerSignalingState.Failed && ep.InInitialSignaling)
                    {
                        ErrorInfo info;
                        // The error code tells the caller which side started the failed
                        // connection.
                        if (ep.IsIncoming)
                        {
                            info = new ErrorInfo(ErrorInfo.INCOMING_CONNECTION_FAILED_TO_CONNECT_DIRECTLY);
                        }
                        else
                        {
                            info = new ErrorInfo(ErrorInfo.CONNECTION_FAILED_TO_CONNECT_DIRECTLY);
                        }
                        mLog.L("New peer " + ep.Peer.LocalId + " connection couldn't be established: Signaling failed.");
                        InitialSignalingFailed(item, info);
                    }
                    else if (ep.Peer.ConnectionState == PeerConnectionState.Closed)
                    {
                        //connection switch to Closed at any point
                        if (ep.InInitialSignaling)
                        {
                            mLog.L("New peer " + ep.Peer.LocalId + " connection switched to state Closed while still in signaling " + ep.Peer.SignalingState);
                            InitialSignalingFailed(item, new ErrorInfo(ErrorInfo.CONNECTION_FAILED_DUE_TO_PEER_CLOSED));
                        }
                        //else: active peers are handled in UpdatePeers
                    }
                    else if (signalingDuration > mNetworkConfig.SignalingTimeout
                        && ep.Peer.ConnectionState != PeerConnectionState.Connected)
                    {
                        //not connected in the required time
                        mLog.L("New peer" + ep.Peer.LocalId + " couldn't be established: Signaling timed out after " + mNetworkConfig.SignalingTimeout + " ms");
                        InitialSignalingFailed(item, new ErrorInfo(ErrorInfo.DISCONNECTED_DUE_TO_TIMEOUT));
                    }
                }
            }
        }


        void UpdateSignalingNetwork()
        {
            mNetworkConfig.SignalingNetwork.Update();

            NetworkEvent evt;
            while (mNetworkConfig.SignalingNetwork.Dequeue(out evt))
            {
                // Event types not matched below, such as unreliable messages, are dropped.
                if (evt.Type == NetEventType.ServerInitialized)
                {
                    // Server events carry ConnectionId.INVALID and also move mServerState, which
                    // AMediaNetwork.Configure checks.
                    mServerState = WebRtcNetworkServerState.Online;
                    mEvents.Enqueue(new NetworkEvent(NetEventType.ServerInitialized, ConnectionId.INVALID, evt.Info));
                }
                else if (evt.Type == NetEventType.ServerInitFailed)
                {
                    mServerState = WebRtcNetworkServerState.Offline;
                    mEvents.Enqueue(new NetworkEvent(NetEventType.ServerInitFailed, ConnectionId.INVALID, evt.ErrorInfo));
                }
                else if (evt.Type == NetEventType.ServerClosed)
                {
                    mServerState = WebRtcNetworkServerState.Offline;
                    mEvents.Enqueue(new NetworkEvent(NetEventType.ServerClosed, ConnectionId.INVALID, evt.ErrorInfo));
                }
                else if (evt.Type == NetEventType.NewConnection)
                {
                    EndPoint endPoint;
                    //check if this already exists
                    if(TryGetEndpoint(evt.ConnectionId, out endPoint))
                    {
                        //connection was re-added -> restart signaling for the existing endpoint
                        endPoint.Peer.StartSignaling();
                    }
                    else
                    {
                        //new incoming connection
                        //setup an endpoint and wait for more
                        AddIncomingConnection(evt.ConnectionId);
                    }

                }
                else if (evt.Type == NetEventType.ConnectionFailed)
                {
                    // Covers connection attempts the signaling network could not complete; an id
                    // with no endpoint only produces an error log.
                    InitialSignalingFailed(evt.ConnectionId, evt.ErrorInfo);
                }
                else if (evt.Type == NetEventType.Disconnected)
                {
                    EndPoint endPoint;
                    if (TryGetEndpoint(evt.ConnectionId, out endPoint))
                    {
                        // The link is marked gone first, so the removal below does not ask the
                        // signaling network to disconnect it again. With KeepSignalingAlive off,
                        // the endpoint stays and its peer keeps running without signaling.
                        endPoint.OnSignalingDisconnected();
                        //the signaling connection was supposed to stay alive:
                        //losing it ends the connection, or fails it while still negotiating
                        if (mNetworkConfig.KeepSignalingAlive)
                        {
                            mLog.L("Signaling died while KeepSignalingAlive=true. Removing connection.");
                            if (endPoint.InInitialSignaling)
                                InitialSignalingFailed(evt.ConnectionId, evt.ErrorInfo);
                            else
                                HandleDisconnect(evt.ConnectionId);
                        }
                    }
                }
                else if (evt.Type == NetEventType.ReliableMessageReceived)
                {
                    //signaling message
                    //same as the connect case but
                    //initiated remotely
                    EndPoint endPoint;
                    if (TryGetEndpoint(evt.ConnectionId, out endPoint))
                    {
                        // The message bytes are converted back to text and handed to the peer; the
                        // message buffer is disposed in both branches.
                        endPoint.Peer.AddSignalingMessage(BufferToString(evt.MessageData));
                        evt.MessageData.Dispose();
                    }
                    else
                    {
                        // Also reached for messages that arrive after the endpoint was removed.
                        mLog.L("No peer found for id " + evt.ConnectionId.id + ". Dropped signaling message.");
                        evt.MessageData.Dispose();
                    }

                }
            }
        }

        void UpdatePeers()
        {
            // Closed endpoints are collected and removed after the loop because IterateEndpoints
            // walks the live dictionary.
            List<EndPoint> finishedOrFailedPeers = new List<EndPoint>();

            foreach (var endpoint in IterateEndpoints)
            {
                endpoint.Update();

                //get all peer messages
                DcMessageEvent webRtcEvent;
                // Each data channel message becomes a reliable or unreliable message event tagged
                // with the endpoint's id, and its buffer is passed on as is.
                while (endpoint.Peer.DequeueEvent(out webRtcEvent))
                {
                    NetEventType type = NetEventType.UnreliableMessageReceived;
                    if (webRtcEvent.reliable)
                    {
                        type = NetEventType.ReliableMessageReceived;
                    }
                    mEvents.Enqueue(new NetworkEvent(
                        type,
                        endpoint.ConnectionId,
                        webRtcEvent.buffer));
                }


                //All messages are up todate
                if (endpoint.Peer.ConnectionState == PeerConnectionState.Closed)
                {
                    // Messages queued above are kept even for a closing peer, so the caller
                    // receives its last messages before the Disconnected or ConnectionFailed
                    // event.
                    finishedOrFailedPeers.Add(endpoint);
                }
            }

            foreach (var endpoint in finishedOrFailedPeers)
            {
                // Peers that were connected report Disconnected, and peers still negotiating
                // report ConnectionFailed. Users therefore never see Disconnected without an
                // earlier NewConnection.
                if (endpoint.HasFullyConnected)
                {
                    HandleDisconnect(endpoint.ConnectionId);
                }
                else
                {
                    InitialSignalingFailed(endpoint.ConnectionId, new ErrorInfo(ErrorInfo.CONNECTION_FAILED_DUE_TO_PEER_CLOSED));
                }
            }
        }
        /// <summary>
        /// Holds the state of one signaling connection id: its peer, direction, start time, whether
        /// it has fully connected and whether the signaling link is open. HasFullyConnected only
        /// goes from false to true, and InInitialSignaling is always its opposite.
        /// </summary>
        protected internal class EndPoint
        {
            IDataPeer mPeer;
            ConnectionId mConnectionId;
            bool hasFullyConnected = false;
            bool mIsIncoming = false;
            System.DateTime mSignalingStartTime;

            public IDataPeer Peer { get { return mPeer; } }
            public ConnectionId ConnectionId { get { return mConnectionId; } }
            public bool HasFullyConnected { get { return hasFullyConnected; } }
            public bool InInitialSignaling { get { return hasFullyConnected == false; } }
            public bool IsIncoming { get { return mIsIncoming; } }

            /// <summary>
            /// Starts true and only ever goes to false; RemoveSignalingConnection checks it, so
            /// that path sends the signaling Disconnect at most once per endpoint.
            /// </summary>
            bool mIsSignalingConnected = true;
            public bool IsSignalingConnected { get { return mIsSignalingConnected; } }

            public int SignalingDuration
            {
                get
                {
                    // Measured from construction using AwrtcTime.Now; the cast to int drops
                    // fractions of a millisecond.
                    return (int)(AwrtcTime.Now - mSignalingStartTime).TotalMilliseconds;
                }
            }


            /// <summary>
            /// Peer should be connected and ready to send already registered to its connection id
            /// 
            /// OnFullyConnected needs to be called for the peer to be considered properly connected
            /// </summary>
            /// <param name="peer"></param>
            public EndPoint(IDataPeer peer, bool incoming, ConnectionId id)
            {
                mPeer = peer;
                mIsIncoming = incoming;
                mConnectionId = id;
                mSignalingStartTime = AwrtcTime.Now;
            }

            public void OnFullyConnected()
            {
                hasFullyConnected = true;
            }

            public void OnSignalingDisconnected()
            {
                this.mIsSignalingConnected = false;
            }

            public void Update()
            {
                //currently update is always only called for peer connections, so only the peer needs to update
                mPeer.Update();
            }
        }

        /// <summary>
        /// Invalid is the default zero value; the network itself starts at Offline.
        /// </summary>
        public enum WebRtcNetworkServerState
        {
            Invalid = 0,
            Offline = 1,
            Starting = 2,
            Online = 3
        }

        EndPoint AddNewEndpoint(ConnectionId id, bool isIncoming)
        {
            // The peer gets the numeric part of the connection id; nothing is stored when no peer
            // is returned.
            IDataPeer peer = CreatePeer(id.id);
            if (peer == null)
            {
                return null;
            }

            EndPoint peerInfo = new EndPoint(peer, isIncoming, id);
            mEndpoints[id] = peerInfo;
            return peerInfo;
        }

        /// <summary>
        /// Tries to start a connection with the given address
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        EndPoint AddOutgoingConnection(string address)
        {
            // The signaling connection is requested first, and its id becomes the endpoint key.
            var conId = mNetworkConfig.SignalingNetwork.Connect(address);
            mLog.L("new outgoing connection with id: " + conId.id);
            return AddNewEndpoint(conId, false);
        }
        /// <summary>
        /// Adds a new incoming connection using the given id
        /// The signaling processs can only start if this is an actual
        /// connection. An incoming connection is always a connection.
        /// 
        /// Must be called before signaling starts
        /// </summary>
        /// <param name="signalingConId"></param>
        EndPoint AddIncomingConnection(ConnectionId signalingConId)
        {
            mLog.L("new incoming connection with id: " + signalingConId);
            var ep = AddNewEndpoint(signalingConId, true);
            if (ep == null)
            {
                return null;
            }
            // Incoming peers are told to negotiate right after being registered.
            ep.Peer.NegotiateSignaling();
            return ep;
        }

        /// <summary>
        /// Debugging method to create a connection status string
        /// </summary>
        /// <returns></returns>
        string GetStatus()
        {
            // Lists the LocalIds of peers still signaling, then of connected peers, each followed
            // by a comma.
            string ret = "Signaling peers: ";
            foreach (EndPoint peerInfo in this.mEndpoints.Values)
            {
                if (peerInfo.InInitialSignaling)
                {
                    ret += peerInfo.Peer.LocalId + ",";
                }
            }
            ret += " Active peers: ";
            foreach (EndPoint peerInfo in this.mEndpoints.Values)
            {
                if (peerInfo.InInitialSignaling == false)
                {
                    ret += peerInfo.Peer.LocalId + ",";
                }
            }
            return ret;
        }

        void ConnectionEstablished(EndPoint ep)
        {
            IDataPeer peer = ep.Peer;
            //peer got connected. all active/successfull connections 
            //are stored in a list
            ep.OnFullyConnected();

            //connection established. 
            //Should the signaling connection get closed?
            //we might need it later to allow a re-connect
            string mode = "";
            // With KeepSignalingAlive off, the signaling link is closed as soon as the peer
            // connects; otherwise it stays open, and its later loss removes the endpoint in
            // UpdateSignalingNetwork.
            if (mNetworkConfig.KeepSignalingAlive == false)
            {
                RemoveSignalingConnection(ep);
                mode = "Signaling disconnected.";
            }
            else
            {
                mode = "Keep signaling connection alive.";
            }
            mLog.L("New peer " + peer.LocalId + " established. " + mode + " status: " + GetStatus());
            // NewConnection is raised only here, after the peer reports Connected, not when the
            // signaling connection opens.
            mEvents.Enqueue(new NetworkEvent(NetEventType.NewConnection, ep.ConnectionId));
        }

        void InitialSignalingFailed(ConnectionId signalingConId, ErrorInfo errorInfo)
        {
            //peer is not used anymore
            EndPoint ep;
            if (TryGetEndpoint(signalingConId, out ep))
            {
                // The event is queued before removal; ids without an endpoint only log an error
                // and queue nothing.
                mEvents.Enqueue(new NetworkEvent(NetEventType.ConnectionFailed, ep.ConnectionId, errorInfo));
                RemoveEndpoint(ep);
            }
            else
            {
                mLog.LE("Triggered InitialSignalingFailed for an unknown endpoint. This could indicate an error in the signaling Network or a malfunction within this class.");
            }
        }

        void RemoveEndpoint(EndPoint ep)
        {
            // The signaling link is closed if still open, then the entry is removed, then the peer
            // is disposed, so no later Update reaches the disposed peer.
            RemoveSignalingConnection(ep);
            mEndpoints.Remove(ep.ConnectionId);
            ep.Peer.Dispose();
        }

        void RemoveSignalingConnection(EndPoint ep)
        {
            if (ep.IsSignalingConnected)
            {
                ep.OnSignalingDisconnected();
                mNetworkConfig.SignalingNetwork.Disconnect(ep.ConnectionId);
            }
        }

        void HandleDisconnect(ConnectionId id)
        {
            EndPoint peerInfo;
            if (mEndpoints.TryGetValue(id, out peerInfo))
            {
                mLog.L("Peer " + id + " disconnected/closed.");
                RemoveEndpoint(peerInfo);
            }
            //even if we couldnt find a dead peer remove it
            mEvents.Enqueue(new NetworkEvent(NetEventType.Disconnected, id));
        }

        MessageDataBuffer StringToBuffer(string msg)
        {
            // UTF-16 takes two bytes per code unit, so "offer" needs 10 bytes; ContentLength marks
            // how many of the buffer's bytes are used.
            int len = UnicodeEncoding.Unicode.GetByteCount(msg);
            var buffer = ByteArrayBuffer.Get(len, false);
            UnicodeEncoding.Unicode.GetBytes(msg, 0, msg.Length, buffer.Buffer, buffer.Offset);
            buffer.ContentLength = len;
            return buffer;
        }

        string BufferToString(MessageDataBuffer buffer)
        {
            return buffer.AsStringUnicode();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Later calls do nothing, so Shutdown and OnNetworkDestroyed run at most once.
            if (!mIsDisposed)
            {
                if (disposing)
                {
                    // Only disposing true shuts down endpoints and signaling; with false, only the
                    // factory is notified.
                    Shutdown();
                }
                if (mFactory != null)
                {
                    mFactory.OnNetworkDestroyed(this);
                    mFactory = null;
                }

                mIsDisposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
