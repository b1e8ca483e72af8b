using System;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// A network of connections: events come out of Dequeue; call Update and Flush regularly.
    /// </summary>
    public interface INetwork : IDisposable
    {
        bool Dequeue(out NetworkEvent evt);
        bool Peek(out NetworkEvent evt);
        void Update();
        void Flush();
        /// <summary>
        /// False for invalid arguments or when the data can't be sent to that connection.
        /// </summary>
        bool SendData(ConnectionId id, byte[] data, int offset, int length, bool reliable);
        void Disconnect(ConnectionId id);
        /// <summary>
        /// Ends all connections and stops listening.
        /// </summary>
        void Shutdown();
    }

    /// <summary>
    /// A network that can listen on an address and connect to one.
    /// </summary>
    public interface IBasicNetwork : INetwork
    {
        /// <summary>
        /// Answered by ServerInitialized (Info: the address) or ServerInitFailed.
        /// </summary>
        void StartServer(string address = null);
        void StopServer();
        /// <summary>
        /// Answered by NewConnection or ConnectionFailed with the returned id.
        /// </summary>
        ConnectionId Connect(string address);
    }
}
