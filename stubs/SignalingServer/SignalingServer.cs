// Stands in for the signaling relay server that WebsocketNetwork clients talk to. One websocket
// is one client; binary messages are NetworkEvent bytes. Addresses are exclusive on the path "/"
// and shared on "/shared", where each new listener is connected to every listener already there.
// It serves websockets with .NET's HttpListener: websocket-sharp's server calls
// Delegate.BeginInvoke (not supported on .NET 10) when a message arrives while it opens a socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Braterel.Awrtc.Stubs
{
    public class SignalingServer
    {
        /// <summary>
        /// The first id the relay gives to a client for a connection the client did not start.
        /// </summary>
        public const short FIRST_SERVER_ID = 16384;

        readonly object mLock = new object();
        readonly HttpListener mListener = new HttpListener();
        readonly List<Client> mClients = new List<Client>();
        /// <summary>
        /// Listeners by path and address ("/ name" or "/shared name").
        /// </summary>
        readonly Dictionary<string, List<Client>> mListeners = new Dictionary<string, List<Client>>();

        /// <summary>
        /// url: ws://HOST:PORT; a path in it is ignored, both "/" and "/shared" are served.
        /// </summary>
        public SignalingServer(string url)
        {
            mListener.Prefixes.Add("http://" + new Uri(url).Authority + "/");
        }

        public void Start()
        {
            mListener.Start();
            Task.Run(AcceptLoop);
        }

        /// <summary>
        /// Closes every client socket; their clients then see their connections end.
        /// </summary>
        public void Stop()
        {
            if (mListener.IsListening == false)
            {
                return;
            }
            List<Client> clients;
            lock (mLock)
            {
                clients = new List<Client>(mClients);
            }
            foreach (Client client in clients)
            {
                client.Close(WebSocketCloseStatus.EndpointUnavailable);
            }
            // After the sockets: stopping writes an HTTP answer on connections still open.
            mListener.Stop();
        }

        async Task AcceptLoop()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await mListener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Serve(context);
            }
        }

        /// <summary>
        /// Runs one client: joins its message fragments and hands each binary message on.
        /// </summary>
        async Task Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            if (context.Request.IsWebSocketRequest == false || (path != "" && path != "/shared"))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            Client client = new Client((await context.AcceptWebSocketAsync(null)).WebSocket, path == "/shared");
            lock (mLock)
            {
                mClients.Add(client);
            }
            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            try
            {
                WebSocketReceiveResult result;
                while ((result = await client.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None)).MessageType != WebSocketMessageType.Close)
                {
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage && result.MessageType == WebSocketMessageType.Binary)
                    {
                        OnMessage(client, message.ToArray());
                    }
                    if (result.EndOfMessage)
                    {
                        message.SetLength(0);
                    }
                }
                client.Close(WebSocketCloseStatus.NormalClosure);
            }
            catch (Exception)
            {
            }
            OnClosed(client);
        }

        void OnMessage(Client client, byte[] msg)
        {
            lock (mLock)
            {
                if (NetworkEvent.IsMetaEvent(msg))
                {
                    if (msg[0] == 201)
                    {
                        // Protocol version 2: the client then expects answers to its heartbeats.
                        client.SendBytes(new byte[] { 201, 2 });
                    }
                    else if (msg[0] == 202)
                    {
                        client.SendBytes(new byte[] { 202 });
                    }
                    return;
                }
                NetworkEvent evt = NetworkEvent.FromByteArray(msg);
                short id = evt.ConnectionId.id;
                switch (evt.Type)
                {
                    case NetEventType.ServerInitialized:
                        Listen(client, evt.Info);
                        break;
                    case NetEventType.ServerClosed:
                        StopListening(client);
                        client.SendEvent(NetEventType.ServerClosed, ConnectionId.INVALID.id, null);
                        break;
                    case NetEventType.NewConnection:
                        List<Client> listeners;
                        if (mListeners.TryGetValue(Key(client, evt.Info), out listeners))
                        {
                            Link(client, id, listeners[0], listeners[0].NextId());
                        }
                        else
                        {
                            client.SendEvent(NetEventType.ConnectionFailed, id, null);
                        }
                        break;
                    case NetEventType.Disconnected:
                        if (client.Links.ContainsKey(id))
                        {
                            Unlink(client, id);
                            // Also told to the client that asked, so it drops the id as well.
                            client.SendEvent(NetEventType.Disconnected, id, null);
                        }
                        break;
                    case NetEventType.ReliableMessageReceived:
                    case NetEventType.UnreliableMessageReceived:
                        (Client Other, short OtherId) to;
                        if (client.Links.TryGetValue(id, out to))
                        {
                            to.Other.SendBytes(NetworkEvent.ToByteArray(new NetworkEvent(evt.Type, new ConnectionId(to.OtherId), evt.MessageData)));
                        }
                        break;
                }
            }
        }

        static string Key(Client client, string address)
        {
            return (client.Shared ? "/shared " : "/ ") + address;
        }

        void Listen(Client client, string address)
        {
            string key = Key(client, address);
            List<Client> listeners;
            if (mListeners.TryGetValue(key, out listeners) && client.Shared == false)
            {
                client.SendEvent(NetEventType.ServerInitFailed, ConnectionId.INVALID.id, address);
                return;
            }
            if (listeners == null)
            {
                listeners = new List<Client>();
                mListeners[key] = listeners;
            }
            client.SendEvent(NetEventType.ServerInitialized, ConnectionId.INVALID.id, address);
            foreach (Client other in listeners)
            {
                Link(client, client.NextId(), other, other.NextId());
            }
            listeners.Add(client);
            client.Addresses.Add(key);
        }

        void StopListening(Client client)
        {
            foreach (string key in client.Addresses)
            {
                mListeners[key].Remove(client);
                if (mListeners[key].Count == 0)
                {
                    mListeners.Remove(key);
                }
            }
            client.Addresses.Clear();
        }

        /// <summary>
        /// Joins a's id and b's id and tells both sides of the new connection.
        /// </summary>
        static void Link(Client a, short idA, Client b, short idB)
        {
            a.Links[idA] = (b, idB);
            b.Links[idB] = (a, idA);
            b.SendEvent(NetEventType.NewConnection, idB, null);
            a.SendEvent(NetEventType.NewConnection, idA, null);
        }

        /// <summary>
        /// Drops the link of client's id and tells the other side.
        /// </summary>
        static void Unlink(Client client, short id)
        {
            (Client Other, short OtherId) link = client.Links[id];
            client.Links.Remove(id);
            link.Other.Links.Remove(link.OtherId);
            link.Other.SendEvent(NetEventType.Disconnected, link.OtherId, null);
        }

        void OnClosed(Client client)
        {
            lock (mLock)
            {
                mClients.Remove(client);
                StopListening(client);
                foreach (short id in new List<short>(client.Links.Keys))
                {
                    Unlink(client, id);
                }
            }
        }

        /// <summary>
        /// One websocket: its listening addresses and its links, by the ids this client knows.
        /// </summary>
        class Client
        {
            public readonly WebSocket Socket;
            public readonly bool Shared;
            public readonly List<string> Addresses = new List<string>();
            public readonly Dictionary<short, (Client Other, short OtherId)> Links = new Dictionary<short, (Client Other, short OtherId)>();
            short mNextId = FIRST_SERVER_ID;

            public Client(WebSocket socket, bool shared)
            {
                Socket = socket;
                Shared = shared;
            }

            public short NextId()
            {
                return mNextId++;
            }

            public void SendEvent(NetEventType type, short id, string info)
            {
                SendBytes(NetworkEvent.ToByteArray(new NetworkEvent(type, new ConnectionId(id), info)));
            }

            public void SendBytes(byte[] data)
            {
                Guarded(() => Socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None));
            }

            public void Close(WebSocketCloseStatus status)
            {
                Guarded(() => Socket.CloseOutputAsync(status, "", CancellationToken.None));
            }

            /// <summary>
            /// One send at a time per socket. A socket that is already closing drops what is
            /// sent; its close cleans up.
            /// </summary>
            void Guarded(Func<Task> send)
            {
                lock (this)
                {
                    try
                    {
                        send().Wait(1000);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
