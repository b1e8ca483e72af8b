using System;
using System.Collections.Generic;
using System.Linq;
using Braterel.Awrtc.Base;

namespace Braterel.Awrtc
{
    /// <summary>
    /// In-process signaling network: reaches every other LocalNetwork of the process. Listening
    /// addresses are process-wide and exclusive. It gives the same events as WebsocketNetwork;
    /// each side of a connection has its own ConnectionId. Events are queued at once and read with
    /// Dequeue. Thread-safe: one lock serves all instances.
    /// </summary>
    public class LocalNetwork : IBasicNetwork
    {
        private static readonly string LOGTAG = "LocalNetwork";
        private static readonly object sLock = new object();
        private static readonly Dictionary<string, LocalNetwork> sServers = new Dictionary<string, LocalNetwork>();

        /// <summary>
        /// The other end of a connection: its network and its id there.
        /// </summary>
        private class Link
        {
            public readonly LocalNetwork Network;
            public readonly ConnectionId Id;

            public Link(LocalNetwork network, ConnectionId id)
            {
                Network = network;
                Id = id;
            }
        }

        private readonly Queue<NetworkEvent> mEvents = new Queue<NetworkEvent>();
        private readonly Dictionary<ConnectionId, Link> mConnections = new Dictionary<ConnectionId, Link>();
        private string mServerAddress = null;
        /// <summary>
        /// Ids are never reused: AWebRtcNetwork keeps a peer under its id after signaling ended.
        /// </summary>
        private short mNextId = 1;

        private ConnectionId NextId()
        {
            return new ConnectionId(mNextId++);
        }

        /// <summary>
        /// Null address: a new unique one. Throws while already listening.
        /// </summary>
        public void StartServer(string address = null)
        {
            lock (sLock)
            {
                if (mServerAddress != null)
                    throw new InvalidOperationException("StartServer called while listening on " + mServerAddress);
                if (address == null)
                    address = Guid.NewGuid().ToString("N");
                if (sServers.ContainsKey(address))
                {
                    var evt = new NetworkEvent(NetEventType.ServerInitFailed, ConnectionId.INVALID, address);
                    evt.AttachError(new ErrorInfo(ErrorInfo.SERVER_INIT_FAILED_ADDRESS_IN_USE));
                    mEvents.Enqueue(evt);
                    return;
                }
                sServers.Add(address, this);
                mServerAddress = address;
                mEvents.Enqueue(new NetworkEvent(NetEventType.ServerInitialized, ConnectionId.INVALID, address));
            }
        }

        public void StopServer()
        {
            lock (sLock)
            {
                if (mServerAddress != null)
                {
                    sServers.Remove(mServerAddress);
                    mServerAddress = null;
                    mEvents.Enqueue(new NetworkEvent(NetEventType.ServerClosed, ConnectionId.INVALID));
                }
            }
        }

        public ConnectionId Connect(string address)
        {
            lock (sLock)
            {
                ConnectionId id = NextId();
                LocalNetwork server;
                if (address != null && sServers.TryGetValue(address, out server))
                {
                    ConnectionId serverId = server.NextId();
                    mConnections[id] = new Link(server, serverId);
                    server.mConnections[serverId] = new Link(this, id);
                    server.mEvents.Enqueue(new NetworkEvent(NetEventType.NewConnection, serverId));
                    mEvents.Enqueue(new NetworkEvent(NetEventType.NewConnection, id));
                }
                else
                {
                    mEvents.Enqueue(new NetworkEvent(NetEventType.ConnectionFailed, id, new ErrorInfo(ErrorInfo.CONNECTION_FAILED_ADDRESS_UNKNOWN)));
                }
                return id;
            }
        }

        /// <summary>
        /// Same argument checks as WebsocketNetwork; false also for an unknown id.
        /// </summary>
        public bool SendData(ConnectionId id, byte[] data, int offset, int length, bool reliable)
        {
            if (data == null || data.Length == 0 || length <= 0 || offset < 0 || offset >= data.Length
                || data.Length < offset + length)
            {
                SLog.LW("Invalid SendData argument", LOGTAG);
                return false;
            }
            lock (sLock)
            {
                Link link;
                if (mConnections.TryGetValue(id, out link) == false)
                {
                    SLog.LW("SendData to unknown connection " + id, LOGTAG);
                    return false;
                }
                NetEventType type = reliable ? NetEventType.ReliableMessageReceived : NetEventType.UnreliableMessageReceived;
                link.Network.mEvents.Enqueue(new NetworkEvent(type, link.Id, new ByteArrayBuffer(data, offset, length)));
                return true;
            }
        }

        /// <summary>
        /// Disconnected at both ends; nothing for an unknown id.
        /// </summary>
        public void Disconnect(ConnectionId id)
        {
            lock (sLock)
            {
                Link link;
                if (mConnections.TryGetValue(id, out link))
                {
                    mConnections.Remove(id);
                    link.Network.mConnections.Remove(link.Id);
                    link.Network.mEvents.Enqueue(new NetworkEvent(NetEventType.Disconnected, link.Id));
                    mEvents.Enqueue(new NetworkEvent(NetEventType.Disconnected, id));
                }
            }
        }

        public void Shutdown()
        {
            lock (sLock)
            {
                foreach (ConnectionId id in mConnections.Keys.ToArray())
                {
                    Disconnect(id);
                }
                StopServer();
            }
        }

        public bool Dequeue(out NetworkEvent evt)
        {
            lock (sLock)
            {
                if (mEvents.Count > 0)
                {
                    evt = mEvents.Dequeue();
                    return true;
                }
            }
            evt = null;
            return false;
        }

        public bool Peek(out NetworkEvent evt)
        {
            lock (sLock)
            {
                if (mEvents.Count > 0)
                {
                    evt = mEvents.Peek();
                    return true;
                }
            }
            evt = null;
            return false;
        }

        /// <summary>
        /// Nothing to do: events are delivered when they happen.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Nothing to do: data is handed over in SendData.
        /// </summary>
        public void Flush()
        {
        }

        public void Dispose()
        {
            Shutdown();
        }
    }
}
