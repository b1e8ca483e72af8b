/*
 * Implements IBasicNetwork over one websocket to a relay server. Calls such as Connect,
 * StartServer, SendData and Disconnect become NetworkEvents in an outgoing queue, and events
 * parsed from server messages land in an incoming queue that callers drain with Dequeue. Connect
 * and StartServer open the socket on demand, and CheckSleep closes it once no server or connection
 * remains. Update drives heartbeats and the sleep check, and Flush sends queued events only while
 * Connected. Whenever the socket goes away, Cleanup turns every pending and open connection into a
 * closing event. Socket callbacks and public methods all synchronize on mLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Braterel.Awrtc.Base
{
    public class WebsocketNetwork : IBasicNetwork
    {
        readonly bool LOG_ALL_EVENTS;

        public readonly static string LOGTAG = "WebsocketNetwork";
        /// <summary>
        /// Sent in the version message when the socket opens. The server's own version arrives in a
        /// message that ParseMessage stores in mRemoteProtocolVersion.
        /// </summary>
        public readonly static byte PROTOCOL_VERSION = 2;
        public readonly static byte PROTOCOL_VERSION_MIN = 1;

        /// <summary>
        /// Incremented with Interlocked so instances created on different threads get distinct log
        /// ids.
        /// </summary>
        static int sNextId = 0;
        /// <summary>
        /// Shared by all instances; GetRandomKey locks it because Random instances are not
        /// thread-safe.
        /// </summary>
        static Random sRandom = new Random((int)DateTime.Now.Ticks);

        /// <summary>
        /// Websocket client used to reach the server
        /// </summary>
        IWebsocketClient mSocket;

        /// <summary>
        /// Cleanup moves this through Disconnecting to NotConnected, and EnsureServerConnection
        /// opens a new socket only from NotConnected.
        /// </summary>
        WebsocketConnectionStatus mStatus;
        /// <summary>
        /// StartServer moves this from Offline to Starting. A ServerInitialized event from the
        /// server makes it Online, and failure, close or Cleanup return it to Offline.
        /// </summary>
        WebsocketServerStatus mServerStatus;

        /// <summary>
        /// Url of the server to connect to
        /// </summary>
        string mUrl;

        /// <summary>
        /// The Heartbeat interval is compared with elapsed whole seconds; a value of 0 or less
        /// turns heartbeats off.
        /// </summary>
        Configuration mConfig;

        /// <summary>
        /// Time of the last heartbeat sent to the server
        /// </summary>
        DateTime mLastHeartbeat;

        /// <summary>
        /// Connection status of the network as seen by the user (ie the other side of the Queue).
        /// </summary>
        public WebsocketConnectionStatus Status {  get { return mStatus; } }

        object mLock = new object();

        //Network instances can be used across threads. This Queue allows everyone to
        //enqueue Network events without locking.
        Queue<NetworkEvent> mOutgoingQueue = new Queue<NetworkEvent>();

        //The update method add events to this event Queue which can be accessed by
        //the programmer synced during his update call.
        Queue<NetworkEvent> mIncomingQueue = new Queue<NetworkEvent>();

        /// <summary>
        /// Ids handed out by Connect that are waiting for a NewConnection or ConnectionFailed from
        /// the server.
        /// </summary>
        List<ConnectionId> mConnecting = new List<ConnectionId>();
        /// <summary>
        /// Connections the server confirmed, both outgoing and incoming; Cleanup reports each one
        /// as Disconnected.
        /// </summary>
        List<ConnectionId> mConnections = new List<ConnectionId>();

        /// <summary>
        /// Outgoing ids start at 1 and are assigned only by NextConnectionId.
        /// </summary>
        ConnectionId mNextOutgoingConnectionId = new ConnectionId(1);

        /// <summary>
        /// Starts at 1, so a server that never sends a version message is treated as version 1 and
        /// is never timed out by UpdateHeartbeat.
        /// </summary>
        byte mRemoteProtocolVersion = 1;
        /// <summary>
        /// True at the start and again at each open, so a socket's first heartbeat round sends
        /// instead of timing out.
        /// </summary>
        bool mHeartbeatReceived = true;

        SLogger mLog;
        int mId;

        public WebsocketNetwork(string url, Configuration config = null)
        {
            mId = Interlocked.Increment(ref sNextId);
            mLog = new SLogger(LOGTAG + mId.ToString());
            mUrl = url;
            mStatus = WebsocketConnectionStatus.NotConnected;

            mConfig = config;
            if (mConfig == null)
            {
                mConfig = new Configuration();
            }
            // Lock is called on the configuration whether it was supplied or created here.
            mConfig.Lock();
        }

        /// <summary>
        /// Replaces the standalone logger with a sub-logger of the caller's logger, keeping the
        /// same tag.
        /// </summary>
        public void AttachBaseLogger(SLogger baseLogger)
        {
            mLog = baseLogger.CreateSub(LOGTAG + mId.ToString());
        }

        

        /// <summary>
        /// Throws if AWebsocketFactory.SetDefault was never called. If the factory returns null,
        /// Cleanup runs so that pending connections receive ConnectionFailed. Handlers are attached
        /// before Connect so that events raised from within Connect still reach this instance.
        /// </summary>
        void WebsocketConnect()
        {
            mStatus = WebsocketConnectionStatus.Connecting;
            mLog.L("WebsocketConnect");
            if (AWebsocketFactory.DefaultFactory == null)
            {
                throw new InvalidOperationException("Must set a websocket factory via AWebsocketFactory.SetDefault before using websockets.");
            }

            mSocket = AWebsocketFactory.CreateDefault();
            if (mSocket == null)
            {
                string msg = "Failed to create Websocket";
                mLog.LE(msg);
                this.Cleanup(true, msg);
                return;
            }
            mSocket.OnOpen += OnWebsocketOnOpen;
            mSocket.OnError += OnWebsocketOnError;
            mSocket.OnMessage += OnWebsocketOnMessage;
            mSocket.OnClose += OnWebsocketOnClose;

            mSocket.Connect(mUrl);
        }

        void WebsocketCleanup()
        {
            // Detaching the handlers before disposal stops the old socket from calling back into
            // this instance. When there is no socket, this only sets the field to null.
            if(mSocket != null)
            {
                mSocket.OnOpen -= OnWebsocketOnOpen;
                mSocket.OnError -= OnWebsocketOnError;
                mSocket.OnMessage -= OnWebsocketOnMessage;
                mSocket.OnClose -= OnWebsocketOnClose;
                mSocket.Dispose();
            }
            mSocket = null;
        }

        void EnsureServerConnection()
        {
            // While Connecting, Connected or Disconnecting, no new socket is opened and queued
            // events wait for a later Flush.
            if (this.mStatus == WebsocketConnectionStatus.NotConnected)
            {
                WebsocketConnect();
            }
        }

        void UpdateHeartbeat()
        {
            // Example with Heartbeat = 30: the socket opens at t=0 with mHeartbeatReceived set to
            // true. At t=30 a heartbeat is sent and the flag is cleared. If the server answers
            // before t=60, the flag is true again and another heartbeat goes out; otherwise the
            // connection closes at t=60.
            if(this.mStatus == WebsocketConnectionStatus.Connected &&
                mConfig.Heartbeat > 0 )
            {
                int secondsElapsed = (int)(DateTime.Now - mLastHeartbeat).TotalSeconds;
                if (secondsElapsed >= mConfig.Heartbeat)
                {
                    // Only a remote that announced a version above 1 can time out. With a version
                    // 1 remote, a heartbeat goes out every interval and no reply is expected.
                    if( mRemoteProtocolVersion > 1 && 
                        mHeartbeatReceived == false)
                    {
                        TriggerHeartbeatTimeout();
                    }
                    else
                    {
                        mHeartbeatReceived = false;
                        mLastHeartbeat = DateTime.Now;
                        SendHeartbeat();
                    }
                }
            }
        }

        void TriggerHeartbeatTimeout()
        {
            mLog.L("Closing due to heartbeat timeout. Server didn't respond in time.");
            this.Cleanup(true, "Server did not respond to heartbeat in time.");
        }

        /// <summary>
        /// Triggers a deinitialization phase of the websocket is no longer deeded to save resources
        /// </summary>
        void CheckSleep()
        {
            // Only when the socket is open, no server is listening, nothing is pending and no
            // connection exists. Cleanup(false) then enqueues no events, because the lists are
            // empty and the server status is Offline.
            if(mStatus == WebsocketConnectionStatus.Connected &&
                mServerStatus == WebsocketServerStatus.Offline &&
                mConnecting.Count == 0 &&
                mConnections.Count == 0)
            {
                Cleanup(false);
            }
        }

        void OnWebsocketOnOpen(object sender)
        {
            try
            {
                // Resets heartbeat timing so the first heartbeat goes out one full interval after
                // the socket opens. The version message then announces this side's protocol.
                lock (mLock)
                {
                    mLastHeartbeat = DateTime.Now;
                    mHeartbeatReceived = true;
                    mLog.L("OnWebsocketOnOpen " + mUrl);
                    mStatus = WebsocketConnectionStatus.Connected;
                    SendVersion();
                }
            }
            catch (Exception e)
            {
                mLog.LE("Unhandled exception while processing OnOpen!");
                mLog.LogException(e);
            }

        }

        void OnWebsocketOnClose(object sender, int code, string reason)
        {
            try
            {
                lock (mLock)
                {
                    mLog.L("OnWebsocketOnClose " + mUrl);

                    string errorMsg = null;

                    // Any code other than 1000 counts as an error. The code and reason become the
                    // error text attached to the closing events, while a normal close produces
                    // events without error info.
                    if (code != WebsocketCloseStatus.NORMAL_CLOSURE)
                    {
                        errorMsg = ("Websocket closed with code " + code.ToString() + " : " + reason);
                        mLog.LE(errorMsg);
                    }

                    Cleanup(true, errorMsg);
                }
            }
            catch (System.Exception e)
            {
                mLog.LE("Unhandled exception while processing OnClose!");
                mLog.LogException(e);
            }
        }

        void OnWebsocketOnError(object sender, string error)
        {
            try
            {
                lock (mLock)
                {
                    mLog.LE("OnError: " + error);
                    // Every socket error ends the connection; the error text is attached to each
                    // closing event.
                    Cleanup(true, error);
                }
            }
            catch (System.Exception ex)
            {
                mLog.LE("Unhandled exception while processing OnError!");
                mLog.LogException(ex);
            }

        }

        void OnWebsocketOnMessage(object sender, byte[] msg)
        {
            try
            {
                lock (mLock)
                {
                    // Messages that arrive during or after cleanup are dropped, so no events are
                    // raised for connections that were already reported closed.
                    if (mStatus == WebsocketConnectionStatus.Disconnecting ||
                        mStatus == WebsocketConnectionStatus.NotConnected)
                    {
                        mLog.LW("Incoming message dropped due to status " + mStatus.ToString());
                        return;
                    }

                    ParseMessage(msg);
                }
            }
            catch (System.Exception e)
            {
                mLog.LE("Unhandled exception while processing an incoming message!");
                mLog.LogException(e);
            }
        }

        void Cleanup(bool wasError, string errorMessage = null)
        {
            // The socket is released on every call, including when the status shows that cleanup
            // has already happened.
            WebsocketCleanup();
            if (mStatus == WebsocketConnectionStatus.Disconnecting ||
                mStatus == WebsocketConnectionStatus.NotConnected)
            {
                //cleanup already done.
                return;
            }

            // From here on, incoming socket messages are dropped by OnWebsocketOnMessage until a
            // new socket opens.
            mStatus = WebsocketConnectionStatus.Disconnecting;
            //To avoid that the network status stays strange forever insert all events that indicate
            //that it this network instance failed.
            foreach (var v in mConnecting)
            {
                ErrorInfo info = null; //local variable to ensure each event gets its own info instance
                // With wasError false, as in Shutdown, Dispose and CheckSleep, the events carry no
                // error info.
                if (wasError)
                    info = new ErrorInfo(ErrorInfo.CONNECTION_FAILED_REQURED_CONNECTION_OFFLINE + " " + errorMessage);
                EnqueueIncoming(new NetworkEvent(NetEventType.ConnectionFailed, v, info));
            }
            mConnecting.Clear();
            foreach (var v in mConnections)
            {
                ErrorInfo info = null; //local variable to ensure each event gets its own info instance
                if(wasError)
                    info = new ErrorInfo(ErrorInfo.DISCONNECTED_REQURED_CONNECTION_OFFLINE + " " + errorMessage);
                EnqueueIncoming(new NetworkEvent(NetEventType.Disconnected, v, info));
            }
            mConnections.Clear();

            //if we are a server and did not give feedback until now it means
            //server startup or running server failed.
            if (mServerStatus == WebsocketServerStatus.Starting)
            {
                ErrorInfo info = null; //separate instance for each event
                if (wasError)
                    info = new ErrorInfo(ErrorInfo.SERVER_INIT_FAILED_REQURED_CONNECTION_OFFLINE +" " + errorMessage);
                EnqueueIncoming(new NetworkEvent(NetEventType.ServerInitFailed, ConnectionId.INVALID, info));
            }
            else if (mServerStatus == WebsocketServerStatus.Online)
            {
                ErrorInfo info = null; //separate instance for each event
                if (wasError)
                    info = new ErrorInfo(ErrorInfo.SERVER_CLOSED_REQURED_CONNECTION_OFFLINE + " " + errorMessage);
                EnqueueIncoming(new NetworkEvent(NetEventType.ServerClosed, ConnectionId.INVALID, info));
            }
            else if (mServerStatus == WebsocketServerStatus.ShuttingDown)
            {
                // A stop the user requested through StopServer is reported without error info,
                // even when wasError is true.
                EnqueueIncoming(new NetworkEvent(NetEventType.ServerClosed, ConnectionId.INVALID));
            }
            mServerStatus = WebsocketServerStatus.Offline;

            // Unsent outgoing events are discarded, not kept for a later connection.
            mOutgoingQueue.Clear();

            mStatus = WebsocketConnectionStatus.NotConnected;

        }


        void EnqueueOutgoing(NetworkEvent evt)
        {
            // mLock is a Monitor lock and is reentrant, so methods that already hold it can call
            // this.
            lock (mLock)
            {
                if (LOG_ALL_EVENTS)
                    mLog.L("event enqueued to server: " + evt.ToString());
                mOutgoingQueue.Enqueue(evt);
            }
        }

        void EnqueueIncoming(NetworkEvent evt)
        {
            lock (mLock)
            {
                if (LOG_ALL_EVENTS)
                    mLog.L("event enqueued to user: " + evt.ToString());
                mIncomingQueue.Enqueue(evt);
            }
        }

        void TryRemoveConnecting(ConnectionId id)
        {
            mConnecting.Remove(id);
        }

        void TryRemoveConnection(ConnectionId id)
        {
            mConnections.Remove(id);
        }


        void ParseMessage(byte[] msg)
        {
            try
            {
                    // Meta messages carry no NetworkEvent. A first byte of 202 matches what
                    // SendHeartbeat writes and marks the heartbeat as answered. A first byte of
                    // 201 matches SendVersion, and its second byte becomes the remote protocol
                    // version.
                    if (NetworkEvent.IsMetaEvent(msg))
                    {
                        if (msg.Length > 0)
                        {
                            if (msg[0] == 202)
                            {
                                mHeartbeatReceived = true;
                            }
                            else if (msg[0] == 201)
                            {
                                if (msg.Length > 1)
                                {
                                    mRemoteProtocolVersion = msg[1];
                                }
                                else
                                {
                                    mLog.LW("Received an invalid MetaVersion header without content.");
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other message is parsed as a NetworkEvent; a parse exception is
                        // logged and the message is ignored.
                        NetworkEvent evt = NetworkEvent.FromByteArray(msg);
                        HandleIncomingEvent(evt);
                    }
                

            }
            catch (System.Exception e)
            {
                mLog.LW("Invalid message received. The messages was ignored.");
                mLog.LogException(e);
            }
        }

        /// <summary>
        /// Formats bytes as lowercase hex pairs, so the bytes 0x01 and 0xAB become "01ab". A null
        /// or empty array gets a text label instead.
        /// </summary>
        public static string MessageToLog(byte[] msg)
        {
            if (msg == null)
            {
                return "null";
            }
            else if (msg.Length == 0)
            {
                return "Length = 0";
            }
            else
            {
                StringBuilder sb = new StringBuilder(msg.Length * 2);
                foreach (byte b in msg)
                    sb.AppendFormat("{0:x2}", b);
                return sb.ToString();
            }
        }

        void HandleIncomingEvent(NetworkEvent evt)
        {
            // Connection and server bookkeeping is updated first, then every event, whatever its
            // type, is queued for the user.
            if (evt.Type == NetEventType.NewConnection)
            {
                mLog.L("NewConnection id " + evt.ConnectionId.ToString());
                TryRemoveConnecting(evt.ConnectionId);
                mConnections.Add(evt.ConnectionId);
            }
            else if(evt.Type == NetEventType.ConnectionFailed)
            {
                mLog.L("ConnectionFailed id " + evt.ConnectionId.ToString());
                // The server's ConnectionFailed carries no reason, so an address-unknown error is
                // attached before the user sees it.
                evt.AttachError(new ErrorInfo(ErrorInfo.CONNECTION_FAILED_ADDRESS_UNKNOWN));
                TryRemoveConnecting(evt.ConnectionId);
                
            }
            else if (evt.Type == NetEventType.Disconnected)
            {
                mLog.L("Disconnected id " + evt.ConnectionId.ToString());
                mConnections.Remove(evt.ConnectionId);
            }
            else if(evt.Type == NetEventType.ServerInitialized)
            {
                mLog.L("ServerInitialized. Accepting incoming connections. ");
                mServerStatus = WebsocketServerStatus.Online;
            }
            else if (evt.Type == NetEventType.ServerInitFailed)
            {
                mLog.L("ServerInitFailed: " + ErrorInfo.SERVER_INIT_FAILED_ADDRESS_IN_USE);
                // ServerInitFailed from the server is reported to the user as an address-in-use
                // error.
                evt.AttachError(new ErrorInfo(ErrorInfo.SERVER_INIT_FAILED_ADDRESS_IN_USE));
                mServerStatus = WebsocketServerStatus.Offline;
            }
            else if (evt.Type == NetEventType.ServerClosed)
            {
                mLog.L("Stop listening");
                mServerStatus = WebsocketServerStatus.ShuttingDown;
                mServerStatus = WebsocketServerStatus.Offline;
            }

            //enqueued and handled async so the user can't get new
            //connections without old messages in queue being handled.
            EnqueueIncoming(evt);
        }

        void HandleOutgoingEvents()
        {
            lock (mLock)
            {
                // Sends in FIFO order; only Flush calls this, and only while Connected.
                while (mOutgoingQueue.Count > 0)
                {
                    var evt = mOutgoingQueue.Dequeue();
                    SendNetworkEvent(evt);
                    if (LOG_ALL_EVENTS)
                        mLog.L("event delivered to server: " + evt.ToString());
                }
            }
        }

       
        void SendHeartbeat()
        {
            byte[] data = new byte[1];
            data[0] = 202;
            InternalSend(data);
        }

        void SendVersion()
        {
            byte[] data = new byte[2];
            data[0] = 201;
            data[1] = PROTOCOL_VERSION;
            InternalSend(data);
        }

        void SendNetworkEvent(NetworkEvent evt)
        {
            InternalSend(NetworkEvent.ToByteArray(evt));
        }


        private void InternalSend(byte[] msg)
        {
            //Note since the server sends things at any time sending may fail since the connection went
            //down.
            //The underlying transport will deal with this but the error is reported.
            //In the processing loop this error will be handled and the cleanup is triggered
            //no need to handle the failure here.
            try
            {
                // mSocket.Send is inside the try, so a failed send is logged here and the socket's
                // own close or error callback triggers Cleanup.
                mSocket.Send(msg);
            }
            catch (System.Exception e)
            {
                mLog.LE("Calling IWebsocketClient.Send threw an exception.");
                mLog.LogException(e);
            }
        }

        ConnectionId NextConnectionId()
        {
            // Returns the current id and advances the counter, so the first call returns 1 and the
            // next returns 2.
            ConnectionId current = mNextOutgoingConnectionId;
            mNextOutgoingConnectionId = new ConnectionId((short)(mNextOutgoingConnectionId.id + 1));
            return current;
        }

        static string GetRandomKey()
        {
            lock (sRandom)
            {
                // Seven letters from 'A' to 'Z', giving 26^7 = 8,031,810,176 possible keys.
                string key = "";
                for (int i = 0; i < 7; ++i)
                {
                    key += (char)(65 + sRandom.Next(0, 26));
                }
                return key;
            }
        }



        /// <summary>
        /// Reads the next event from the event Queue.
        /// (ie the events that are network events from the other side).
        /// </summary>
        /// <param name="evt"></param>
        /// <returns></returns>
        public virtual bool Dequeue(out NetworkEvent evt)
        {
            lock (mLock)
            {
                if (mIncomingQueue.Count > 0)
                {
                    evt = mIncomingQueue.Dequeue();
                    if (this.LOG_ALL_EVENTS)
                        this.mLog.L("event delivered to user: " + evt.ToString());
                    return true;
                }
            }
            evt = default(NetworkEvent);
            return false;
        }

        public bool Peek(out NetworkEvent evt)
        {
            // Leaves the event in the queue, so the next Dequeue returns the same event.
            lock (mLock)
            {
                if (mIncomingQueue.Count > 0)
                {
                    evt = mIncomingQueue.Peek();
                    return true;
                }
            }
            evt = default(NetworkEvent);
            return false;
        }

        public virtual void Update()
        {
            // Does not send queued events; callers must also call Flush for anything to reach the
            // server.
            lock (mLock)
            {
                UpdateHeartbeat();
                CheckSleep();
            }
        }

        public virtual void Flush()
        {
            lock (mLock)
            {
                // While Connecting, events stay queued until a Flush after the socket opens;
                // Cleanup discards them if the socket fails first.
                if (mStatus == WebsocketConnectionStatus.Connected)
                {
                    HandleOutgoingEvents();
                }
            }
        }


        public virtual bool SendData(ConnectionId id, byte[] data, int offset, int length, bool reliable)
        {
            lock (mLock)
            {
                // Example: with a 10-byte array, offset 8 and length 4 passes the offset check but
                // fails the bounds check, because 10 < 12. Valid data is only queued and leaves on
                // the next Flush.
                if (data == null || data.Length == 0 || length == 0)
                {
                    mLog.LW("Invalid SendData argument: pointer null or length zero");
                    return false;
                }
                else if (offset < 0 || offset >= data.Length)
                {
                    mLog.LW("Invalid SendData argument: invalid offset");
                    return false;
                }
                else if (data.Length < offset + length)
                {
                    mLog.LW("Invalid SendData argument: offset and length not within bounds of the data buffer!");
                    return false;
                }

                NetworkEvent e;
                if (reliable)
                {
                    e = new NetworkEvent(NetEventType.ReliableMessageReceived, id,
                        new ByteArrayBuffer(data, offset, length));
                }
                else
                {
                    e = new NetworkEvent(NetEventType.UnreliableMessageReceived, id,
                        new ByteArrayBuffer(data, offset, length));
                }
                EnqueueOutgoing(e);                    
                return true;
            }
        }

        public virtual void Disconnect(ConnectionId id)
        {
            lock (mLock)
            {
                // Only sends a request; the id stays in mConnections until the server's
                // Disconnected event arrives.
                EnqueueOutgoing(new NetworkEvent(NetEventType.Disconnected, id));
            }
        }

        public virtual void Shutdown()
        {
            lock (mLock)
            {
                // Pending and open connections are reported without error info. Setting
                // NotConnected afterwards also covers the case where Cleanup returned early while
                // Disconnecting.
                Cleanup(false);
                mStatus = WebsocketConnectionStatus.NotConnected;
            }
        }

        public virtual void StartServer(string address = null)
        {
            lock (mLock)
            {
                // A null address is replaced by a random seven-letter key.
                if (address == null)
                    address = GetRandomKey();
                mLog.L("Trying to listen on " + address);

                // Throws unless Offline, so a second StartServer before the server closes fails.
                // The ServerInitialized request is queued before the socket opens and goes out on
                // the first Flush after it opens.
                if (mServerStatus == WebsocketServerStatus.Offline)
                {
                    mServerStatus = WebsocketServerStatus.Starting;
                    EnqueueOutgoing(new NetworkEvent(NetEventType.ServerInitialized, ConnectionId.INVALID, address));
                    EnsureServerConnection();
                }
                else
                {
                    throw new InvalidOperationException("StartServer called while in server state: " + mServerStatus.ToString());
                }
            }
        }

        public virtual void StopServer()
        {
            lock (mLock)
            {
                // The server status changes only when the server answers with ServerClosed.
                EnqueueOutgoing(new NetworkEvent(NetEventType.ServerClosed, ConnectionId.INVALID));
            }
        }

        public virtual ConnectionId Connect(string address)
        {
            lock (mLock)
            {
                mLog.L("Connecting to " + address);
                // The id is returned at once and tracked as connecting. The outcome arrives later
                // through Dequeue as either NewConnection or ConnectionFailed.
                var connectionId = NextConnectionId();
                mConnecting.Add(connectionId);
                EnqueueOutgoing(new NetworkEvent(NetEventType.NewConnection, connectionId, address));
                EnsureServerConnection();
                return connectionId;
            }
        }

        #region IDisposable Support
        private bool mIsDisposed = false;

        protected virtual void Dispose(bool disposing)
        {
            // Runs Cleanup once; later calls do nothing.
            if (!mIsDisposed)
            {
                if (disposing)
                {
                    Cleanup(false);
                    mStatus = WebsocketConnectionStatus.NotConnected;
                }
                mIsDisposed = true;
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
        }
        #endregion


    }

}
