/*
 * Implements the shared call logic on top of an IMediaNetwork. A CallState state machine moves
 * from Initialized through configuration to listening or calling, and then to InCall or Closed. It
 * is driven by the public Configure, Call and Listen methods and by repeated Update calls. A Call
 * or Listen issued before configuration finishes is stored as one pending request and carried out
 * once Update sees the network report a successful configuration. Update pumps the network, turns
 * its configuration state, network events and video frames into CallEvent notifications, and then
 * flushes the network. Outgoing messages carry a leading type byte so received bytes can be told
 * apart as text or binary, and because handlers run synchronously and may dispose the call,
 * processing stops right after any event that leaves mIsDisposed true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// Asynchronous WebRtc Call
    /// This is the base class for all calls.
    /// </summary>
    public abstract class AWebRtcCall : ICall, IDisposable
    {
        private static readonly string LOGTAG = "AWebRtcCall";

        //first byte in a message
        private static readonly byte MESSAGE_TYPE_DATA = 1; //byte[] message
        /// <summary>
        /// Both type bytes are checked by IsStringMsg and IsDataMsg on receipt; a message starting
        /// with any other byte is logged with that byte and dropped.
        /// </summary>
        private static readonly byte MESSAGE_TYPE_STRING = 2; //string message

        /// <summary>
        /// Current state
        /// </summary>
        public enum CallState
        {
            /// <summary>
            /// Invalid lasts until Initialize runs. RequestingAddress is set when the server is
            /// started, and WaitingForIncomingCall is set once the server reports it is
            /// initialized. Closed is entered only in non-conference mode when the last connection
            /// disconnects.
            /// </summary>
            Invalid, Initialized, Configuring, Configured, RequestingAddress, WaitingForIncomingCall, WaitingForOutgoingCall, InCall, Closed
        }

        /// <summary>
        /// Raised synchronously through TriggerCallEvent; handlers may dispose the call, which is
        /// why every caller checks mIsDisposed right after raising it.
        /// </summary>
        public event CallEventHandler CallEvent;
        public bool IsDisposed {
            get { return mIsDisposed; }
        }

        public CallState State {
            get { return mState; }
        }

        //configuration of a call making it eligible for a network

        protected NetworkConfig mNetworkConfig = new NetworkConfig();
        /// <summary>
        /// Stays null until Configure runs; EnsureConfiguration fills it with a default MediaConfig
        /// when Call or Listen is used from Initialized.
        /// </summary>
        protected MediaConfig mMediaConfig = null;

        /// <summary>
        /// Assigned by Initialize; Update, HandleMediaEvents and the audio helpers check for null,
        /// so they do nothing before it is set.
        /// </summary>
        protected IMediaNetwork mNetwork;
        /// <summary>
        /// Taken from NetworkConfig.IsConference in the constructor. In conference mode Call is
        /// refused, the server keeps running after a connection, and the state does not go to
        /// Closed when all peers leave.
        /// </summary>
        private bool mConferenceMode = false;
        /// <summary>
        /// When false, HandleMediaEvents skips polling the local frame (ConnectionId.INVALID) while
        /// remote frames are still delivered.
        /// </summary>
        private bool mLocalFrameEvents = true;

        private CallState mState = CallState.Invalid;
        private bool mIsDisposed = false;

        /// <summary>
        /// At most one pending request is held: PendingCall and PendingListen each set one flag and
        /// clear the other, so the later request replaces the earlier one, and DoPending runs it
        /// once configuration succeeds.
        /// </summary>
        private bool mPendingListenCall = false;
        private bool mPendingCallCall = false;
        private string mPendingAddress = null;

        /// <summary>
        /// True while no server is started or running; ProcessListen and ServerInitialized set it
        /// false, ServerInitFailed and ServerClosed set it true, and Listen refuses while it is
        /// false.
        /// </summary>
        private bool mServerInactive = true;
        /// <summary>
        /// Every peer this call currently talks to; broadcast Send and remote frame polling iterate
        /// it, NewConnection adds to it and Disconnected removes from it.
        /// </summary>
        protected List<ConnectionId> mConnectionIds = new List<ConnectionId>();

        public bool LocalFrameEvents {
            get {
                return mLocalFrameEvents;
            }

            set {
                mLocalFrameEvents = value;
            }
        }

        /// <summary>
        /// A null config keeps the default NetworkConfig and non-conference mode.
        /// </summary>
        public AWebRtcCall(NetworkConfig config = null)
        {
            //store configuration for future checks
            if (config != null) {
                mNetworkConfig = config;
                mConferenceMode = config.IsConference;

                if (mNetworkConfig.AllowRenegotiation) {
                    SLog.LW("AllowRenegotiation is not yet fully supported (e.g. no Browser support). Use at own risk! ", LOGTAG);
                }
            }
        }

        /// <summary>
        /// Must be called by the derived class; until then the state is Invalid and Configure, Call
        /// and Listen all throw.
        /// </summary>
        protected void Initialize(IMediaNetwork network)
        {
            mNetwork = network;
            mState = CallState.Initialized;
        }

        /// <summary>
        /// Configures the network with the given settings. (asynchronous call)
        /// Will fail if the state is not "initialized".
        /// </summary>
        /// <param name="config"></param>
        public virtual void Configure(MediaConfig config)
        {
            CheckDisposed();
            // With renegotiation disabled only Initialized passes. Example: with
            // AllowRenegotiation false and state Configured, this line throws, so the Configured
            // branch below is reached only when renegotiation is enabled.
            if (mState != CallState.Initialized && mNetworkConfig.AllowRenegotiation == false) {
                throw new InvalidOperationException("Method can't be used in state " + mState);
            } else if (mState == CallState.Initialized) {
                // The result arrives asynchronously: Update polls GetConfigurationState while in
                // Configuring and moves the state to Configured, or back to Initialized on
                // failure.
                mState = CallState.Configuring;
                SLog.L("Enter state CallState.Configuring", LOGTAG);
                mMediaConfig = config;
                mNetwork.Configure(mMediaConfig);
            } else if (mState == CallState.InCall && mNetworkConfig.AllowRenegotiation == true) {
                //Allow sending new config
                mMediaConfig = config;
                mNetwork.Configure(mMediaConfig);
            } 
            else if(mState == CallState.Configured)
            {
                // Reconfiguring while Configured keeps the state, so Update does not poll the
                // configuration result and no ConfigurationComplete event follows.
                mMediaConfig = config;
                mNetwork.Configure(mMediaConfig);
            }
            else {
                // Reached for any other state, such as Configuring or WaitingForIncomingCall, even
                // with renegotiation enabled.
                throw new InvalidOperationException("Method can't be used in state " + mState);
            }
        }

        /// <summary>
        /// Calls another partner. Will fail if options have not been set.
        /// </summary>
        /// <param name="address"></param>
        public virtual void Call(string address)
        {
            CheckDisposed();
            // Calling while Configuring is allowed; the request is queued and runs after
            // configuration succeeds.
            if (mState != CallState.Initialized && mState != CallState.Configuring && mState != CallState.Configured) {
                throw new InvalidOperationException("Method can't be used in state " + mState);
            } else if (mConferenceMode) {
                throw new InvalidOperationException("Method can't be used in conference calls.");
            }
            SLog.L("Call to " + address, LOGTAG);
            // From Initialized this starts a default configuration and moves the state to
            // Configuring, so the request below becomes pending instead of running immediately.
            EnsureConfiguration();
            if (mState == CallState.Configured) {
                ProcessCall(address);
            } else {
                // If configuration later fails, OnConfigurationFailed drops this pending request
                // and no connection attempt is made.
                PendingCall(address);
            }
        }

        /// <summary>
        /// Listen for an incoming call. Address is optional.
        /// </summary>
        /// <param name="address"></param>
        public virtual void Listen(string address = null)
        {
            CheckDisposed();
            if (mState != CallState.Initialized && mState != CallState.Configuring && mState != CallState.Configured) {
                throw new InvalidOperationException("Method can't be used in state " + mState);
            } else if (mServerInactive == false) {
                throw new InvalidOperationException("Method can't be used in state " + mState + "while trying to accept incoming connections");
            }
            EnsureConfiguration();
            if (mState == CallState.Configured) {
                ProcessListen(address);
            } else {
                PendingListen(address);
            }
        }

        public void Send(string message)
        {
            // Defaults to reliable delivery.
            Send(message, true);
        }

        public void Send(string message, bool reliable)
        {
            CheckDisposed();
            // The message is packed once and the same buffer is sent to every connection; with no
            // connections nothing is sent.
            byte[] data = PackStringMsg(message);
            foreach(ConnectionId id in mConnectionIds)
            {
                mNetwork.SendData(id, data, 0, data.Length, reliable);
            }
        }


        public bool Send(string message, bool reliable, ConnectionId id)
        {
            byte[] data = PackStringMsg(message);
            // Returns whatever the network reports for this single connection.
            return mNetwork.SendData(id, data, 0, data.Length, reliable);
        }

        private static bool IsStringMsg(byte[] data)
        {
            if(data != null && data.Length > 0 && data[0] == MESSAGE_TYPE_STRING)
            {
                return true;
            }
            return false;
        }
        private static byte[] PackStringMsg(string message)
        {
            // Encoding.Unicode is UTF-16 little endian. Example: "hi" counts 4 bytes, giving a
            // 5-byte buffer that ends up as [2, 'h', 0, 'i', 0] once the type byte is set.
            int count = Encoding.Unicode.GetByteCount(message);
            int size = count + 1; //+1 for the type byte
            byte[] data = new byte[size];
            // Encodes starting at offset 1, leaving index 0 free for the type byte written next.
            Encoding.Unicode.GetBytes(message, 0, message.Length, data, 1);
            //insert type information
            data[0] = MESSAGE_TYPE_STRING;
            return data;
        }
        private static string UnpackStringMsg(byte[] data)
        {
            if(IsStringMsg(data) == false)
            {
                throw new ArgumentException("Invalid data received. Not a string message.");
            }
            // Decodes everything after the type byte; a message of only the type byte yields an
            // empty string.
            return Encoding.Unicode.GetString(data, 1, data.Length - 1);
        }

        public void Send(byte[] data, bool reliable)
        {
            CheckDisposed();
            // Empty input is dropped rather than sent as a lone type byte.
            if(data == null || data.Length == 0)
            {
                //WebRTC doesn't like empty or null messages.
                //do nothing here
                return;
            }
            byte[] msgData = PackDataMsg(data);
            foreach (ConnectionId id in mConnectionIds)
            {
                mNetwork.SendData(id, msgData, 0, msgData.Length, reliable);
            }
        }
        public bool Send(byte[] data, bool reliable, ConnectionId id)
        {
            CheckDisposed();
            // Returns false without touching the network.
            if (data == null || data.Length == 0) {
                //WebRTC doesn't like empty or null messages.
                //do nothing here
                return false;
            }
            byte[] msgData = PackDataMsg(data);
            return mNetwork.SendData(id, msgData, 0, msgData.Length, reliable);
        }
        private static bool IsDataMsg(byte[] data)
        {
            if (data != null && data.Length > 0 && data[0] == MESSAGE_TYPE_DATA) {
                return true;
            }
            return false;
        }

        private static byte[] PackDataMsg(byte[] data)
        {
            // Example: {7, 8} becomes {1, 7, 8}.
            byte[] result = new byte[data.Length + 1];
            result[0] = MESSAGE_TYPE_DATA;
            //copy byte by byte. Should be a better way to do this
            for(int i = 1; i < result.Length; i++)
            {
                result[i] = data[i - 1];
            }
            return result;

        }
        private static byte[] UnpackDataMsg(byte[] msg)
        {
            // The caller passes a message already checked by IsDataMsg, so it has at least one
            // byte; a lone type byte gives an empty array.
            byte[] result = new byte[msg.Length-1];
            for (int i = 0; i < result.Length; i++) {
                result[i] = msg[i+1];
            }
            return result;
        }

        /// <summary>
        /// Updates the logic without forcing an event. 
        /// The user has to call update repetitively to get new events. 
        /// Function will do nothing if the object was disposed.
        /// </summary>
        public virtual void Update()
        {
            // Returns without doing work after disposal or before Initialize assigns the network.
            if (mIsDisposed)
                return;
            if (mNetwork == null)
                return;

            //update network logic
            mNetwork.Update();

            // The configuration result is only polled while Configuring, so reconfigurations from
            // Configured or InCall are not reported here.
            if (mState == CallState.Configuring) {
                //check configuration state
                MediaConfigurationState configState = mNetwork.GetConfigurationState();
                if (configState == MediaConfigurationState.Failed) {
                    // OnConfigurationFailed resets the state to Initialized and drops pending
                    // requests; the network configuration is then reset so a new Configure can
                    // start over.
                    this.OnConfigurationFailed(mNetwork.GetConfigurationError());
                    if (mIsDisposed)
                        return;

                    if (mNetwork != null) {
                        mNetwork.ResetConfiguration();

                    }
                } else if (configState == MediaConfigurationState.Successful) {
                    this.OnConfigurationComplete();
                    if (mIsDisposed)
                        return;
                }
            }

            NetworkEvent evt;
            //get and handle network events
            while (mNetwork != null && mNetwork.Dequeue(out evt)) {
                // All queued events are handled in order within one Update before frames are
                // polled, so a connection added here already gets its frame checked below.
                HandleNetworkEvent(evt);
            }

            HandleMediaEvents();

            //apply all configurations made while handling the events
            if (mNetwork != null) {
                // Flush comes last, so any network changes made by handlers during this Update are
                // applied together.
                mNetwork.Flush();
            }
        }

        protected virtual void HandleMediaEvents()
        {
            bool sendRemoteUpdate = true;

            //local video frame
            if (mNetwork != null && mLocalFrameEvents) {
                // ConnectionId.INVALID addresses the local frame; each source is polled once per
                // Update, so at most one frame per source is raised.
                IFrame frame = mNetwork.TryGetFrame(ConnectionId.INVALID);
                if (frame != null) {
                    TriggerCallEvent(new FrameUpdateEventArgs(ConnectionId.INVALID, frame));
                    if (mIsDisposed)
                        return;
                }
            }

            //remote video frame
            if (mNetwork != null) {
                if (sendRemoteUpdate) {
                    // Polls each connected peer in list order; the disposal check inside stops the
                    // loop as soon as a handler disposes the call.
                    foreach (ConnectionId id in mConnectionIds) {
                        if (mNetwork != null) {
                            IFrame frame = mNetwork.TryGetFrame(id);
                            if (frame != null) {
                                TriggerCallEvent(new FrameUpdateEventArgs(id, frame));
                                if (mIsDisposed)
                                    return;
                            }
                        }
                    }
                }
            }

        }
        protected virtual void HandleNetworkEvent(NetworkEvent evt)
        {
            switch (evt.Type) {
                case NetEventType.NewConnection:
                    //trigger ready for call or incoming connection
                    if (mState == CallState.WaitingForIncomingCall || (mConferenceMode && mState == CallState.InCall)) {
                        //stop the server since a connection was made
                        //for confercences calls an incoming call still triggers call accepted
                        if (mConferenceMode == false) {
                            // In a one-to-one call the server stops after the first accepted peer;
                            // conference mode keeps it listening and accepts each new peer while
                            // InCall.
                            mNetwork.StopServer();
                        }
                        mState = CallState.InCall;
                        mConnectionIds.Add(evt.ConnectionId);
                        this.TriggerCallEvent(new CallAcceptedEventArgs(evt.ConnectionId));
                        if (mIsDisposed)
                            return;
                    } else if (mState == CallState.WaitingForOutgoingCall) {
                        // The connection is recorded and the state set before the event is raised,
                        // so handlers already see InCall and can Send to this peer.
                        mConnectionIds.Add(evt.ConnectionId);
                        mState = CallState.InCall;
                        this.TriggerCallEvent(new CallAcceptedEventArgs(evt.ConnectionId));
                        if (mIsDisposed)
                            return;
                    } else {
                        // A connection arriving in any other state, such as Configured, is not
                        // added to mConnectionIds, so this call passes no messages or frames for
                        // it.
                        SLog.LW("Received incoming connection during invalid state " + mState, LOGTAG);
                    }
                    break;
                case NetEventType.ConnectionFailed:
                    if (mState == CallState.WaitingForOutgoingCall) {
                        TriggerCallEvent(new ErrorEventArgs(CallEventType.ConnectionFailed, CallErrorType.Unknown));
                        if (mIsDisposed)
                            return;
                        // The state returns to Configured only after the event, so Call or Listen
                        // can be tried again once the handler has returned.
                        mState = CallState.Configured;
                    } else {
                        SLog.LW("Received ConnectionFailed during " + mState + ". This likely means another user tried to connect but the direct WebRTC connection failed. This usually happens if a firewall blocks the direct connection or " +
                            " the ice server configuraiton is wrong.", LOGTAG);
                    }
                    break;
                case NetEventType.Disconnected:
                    // Disconnects for ids not in the list are ignored and raise no event.
                    if (mConnectionIds.Contains(evt.ConnectionId)) {
                        mConnectionIds.Remove(evt.ConnectionId);

                        // Example: a one-to-one call with one peer goes from 1 to 0 ids and
                        // becomes Closed; a conference keeps its state.
                        if(mConferenceMode == false && mConnectionIds.Count == 0)
                        {
                            //0 connection for normal call would mean a call end
                            mState = CallState.Closed;
                        }
                        this.TriggerCallEvent(new CallEndedEventArgs(evt.ConnectionId));
                        if (mIsDisposed)
                            return;
                    }
                    break;
                case NetEventType.ServerInitialized:
                    mServerInactive = false;
                    mState = CallState.WaitingForIncomingCall;
                    // evt.Info is handed to listeners unchanged.
                    this.TriggerCallEvent(new WaitForIncomingCallEventArgs(evt.Info));
                    if (mIsDisposed)
                        return;
                    break;
                case NetEventType.ServerInitFailed:
                    mServerInactive = true;
                    // Together with the cleared server flag, falling back to Configured allows
                    // another Listen.
                    mState = CallState.Configured;
                    this.TriggerCallEvent(new ErrorEventArgs(CallEventType.ListeningFailed, CallErrorType.Unknown));
                    if (mIsDisposed)
                        return;
                    break;
                case NetEventType.ServerClosed:
                    mServerInactive = true;

                    // A ServerClosed while InCall or Configured only clears the flag and raises no
                    // event.
                    if (mState == CallState.WaitingForIncomingCall || mState == CallState.RequestingAddress) {
                        // Server sends this event if address can not be registered
                        mState = CallState.Configured;
                        this.TriggerCallEvent(new ErrorEventArgs(CallEventType.ListeningFailed, CallErrorType.Unknown, "Server closed the connection while waiting for incoming calls."));
                        if (mIsDisposed)
                            return;
                    }
                    break;
                case NetEventType.ReliableMessageReceived:
                    {
                        // The payload bytes are taken first, and MessageData is disposed only
                        // after the event or warning, on every branch.
                        byte[] data = evt.MessageData.Copy();
                        if(IsStringMsg(data))
                        {
                            //on string event
                            string msg = UnpackStringMsg(data);
                            this.TriggerCallEvent(new MessageEventArgs(evt.ConnectionId, msg, true));
                        }
                        else if(IsDataMsg(data))
                        {
                            //on data event
                            byte[] msg = UnpackDataMsg(data);
                            this.TriggerCallEvent(new DataMessageEventArgs(evt.ConnectionId, msg, true));
                        }
                        else
                        {
                            // 255 marks a null or empty payload in the log; a real 255 type byte
                            // would print the same.
                            byte type = 255;
                            if(data != null && data.Length > 0)
                            {
                                type = data[0];
                            }
                            SLog.LW("Unexpected message received of type:" + type, LOGTAG);
                        } 
                        evt.MessageData.Dispose();
                        if (mIsDisposed)
                            return;
                    }
                    break;
                case NetEventType.UnreliableMessageReceived:
                    {
                        // Same handling as the reliable case, with the reliable flag false in the
                        // raised event.
                        byte[] data = evt.MessageData.Copy();
                        if (IsStringMsg(data)) {
                            //on string event
                            string msg = UnpackStringMsg(data);
                            this.TriggerCallEvent(new MessageEventArgs(evt.ConnectionId, msg, false));
                        } else if (IsDataMsg(data)) {
                            //on data event
                            byte[] msg = UnpackDataMsg(data);
                            this.TriggerCallEvent(new DataMessageEventArgs(evt.ConnectionId, msg, false));
                        }
                        else {
                            byte type = 255;
                            if (data != null && data.Length > 0) {
                                type = data[0];
                            }
                            SLog.LW("Unexpected message received of type:" + type, LOGTAG);
                        }                     
                        evt.MessageData.Dispose();
                        if (mIsDisposed)
                            return;
                    }
                    break;
            }
        }
       

        

        private void PendingCall(string address)
        {
            // Overwrites any earlier pending Listen, including its address.
            mPendingAddress = address;

            mPendingCallCall = true;
            mPendingListenCall = false;
        }
        private void ProcessCall(string address)
        {
            // The state changes before Connect, so a NewConnection or ConnectionFailed dequeued in
            // a later Update matches WaitingForOutgoingCall.
            mState = CallState.WaitingForOutgoingCall;
            mNetwork.Connect(address);
            this.ClearPending();
        }

        private void PendingListen(string address)
        {
            mPendingAddress = address;

            mPendingCallCall = false;
            mPendingListenCall = true;
        }

        private void ProcessListen(string address)
        {
            SLog.L("Listen at " + address, LOGTAG);
            mServerInactive = false;
            // RequestingAddress lasts until ServerInitialized, ServerInitFailed or ServerClosed
            // arrives from the network.
            mState = CallState.RequestingAddress;
            mNetwork.StartServer(address);
            this.ClearPending();
        }
        /// <summary>
        /// Runs from OnConfigurationComplete; with no pending request it only clears the fields.
        /// </summary>
        private void DoPending()
        {
            if (mPendingCallCall) {
                this.ProcessCall(mPendingAddress);
            } else if (mPendingListenCall) {
                this.ProcessListen(mPendingAddress);
            }
            this.ClearPending();
        }
        private void ClearPending()
        {
            mPendingAddress = null;
            mPendingCallCall = false;
            mPendingListenCall = false;
        }

        private void CheckDisposed()
        {
            if (mIsDisposed)
                throw new InvalidOperationException("Object is disposed. No method calls possible.");
        }


        private void EnsureConfiguration()
        {
            // Only Initialized triggers a default setup; while Configuring or Configured the
            // existing configuration is kept.
            if (mState == CallState.Initialized) {
                SLog.L("Use default configuration", LOGTAG);
                //configure the network in default way
                this.Configure(new MediaConfig());
            }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread; with no subscribers the event is
        /// discarded.
        /// </summary>
        protected void TriggerCallEvent(CallEventArgs args)
        {
            if (CallEvent != null) {
                CallEvent(this, args);
            }
        }

        private void OnConfigurationComplete()
        {
            if (mIsDisposed)
                return;
            // The state becomes Configured before the event, so handlers may call Call or Listen
            // directly; such a call clears the stored request, and DoPending then finds nothing
            // left to run.
            mState = CallState.Configured;
            SLog.L("Enter state CallState.Configured", LOGTAG);
            TriggerCallEvent(new CallEventArgs(CallEventType.ConfigurationComplete));
            if (mIsDisposed == false) {
                DoPending();
            }
        }


        private void OnConfigurationFailed(string error)
        {
            SLog.LW("Configuration failed: " + error, LOGTAG);
            if (mIsDisposed)
                return;
            //reset so a new configuration is possible
            mState = CallState.Initialized;
            TriggerCallEvent(new ErrorEventArgs(CallEventType.ConfigurationFailed, CallErrorType.Unknown, error));
            if (mIsDisposed == false) {
                // Pending Call or Listen requests are dropped, so they must be issued again after
                // a new configuration.
                ClearPending();
            }
        }


        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing; once the flag is set, Update stops and the methods that
            // use CheckDisposed throw.
            if (!mIsDisposed)
            {
                if (disposing)
                {
                }
                mIsDisposed = true;
            }
        }



        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose (bool disposing)" ein.
            Dispose(disposing: true);
        }

        #region Audio setttings


        /// <summary>
        /// Logs a warning instead of throwing when no network exists yet.
        /// </summary>
        public void SetVolume(double volume, ConnectionId remoteUserId)
        {
            if (mNetwork != null) {
                mNetwork.SetVolume(volume, remoteUserId);
            } else {
                SLog.LW("SetVolume not supported", LOGTAG);
            }
        }

        public bool HasAudioTrack(ConnectionId remoteUserId)
        {
            return (mNetwork != null && mNetwork.HasAudioTrack(remoteUserId));
        }

        public bool HasVideoTrack(ConnectionId remoteUserId)
        {
            return (mNetwork != null && mNetwork.HasVideoTrack(remoteUserId));
        }

        public bool IsMute()
        {
            // Reports muted when there is no network.
            return mNetwork == null || mNetwork.IsMute();
        }

        public void SetMute(bool val)
        {
            if (mNetwork != null) {
                mNetwork.SetMute(val);
            }
        }
        #endregion
    }
}
