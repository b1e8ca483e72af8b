using System;

namespace Braterel.Awrtc
{
    /// <summary>
    /// Id of one connection within one network. Each side of a connection has its own id for it.
    /// INVALID (-1) stands for "no connection", e.g. server events and the local media stream.
    /// </summary>
    public struct ConnectionId : IEquatable<ConnectionId>
    {
        public static readonly ConnectionId INVALID = new ConnectionId(-1);

        public readonly short id;

        public ConnectionId(short id)
        {
            this.id = id;
        }

        public bool Equals(ConnectionId other)
        {
            return id == other.id;
        }

        public override bool Equals(object obj)
        {
            return obj is ConnectionId && Equals((ConnectionId)obj);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public static bool operator ==(ConnectionId a, ConnectionId b)
        {
            return a.id == b.id;
        }

        public static bool operator !=(ConnectionId a, ConnectionId b)
        {
            return a.id != b.id;
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }
}
