using System;
using System.Text;

namespace Braterel.Awrtc
{
    /// <summary>
    /// Kinds of network events. The values are the type byte of the relay protocol and stay
    /// below 200, which marks meta messages.
    /// </summary>
    public enum NetEventType
    {
        Invalid = 0,
        UnreliableMessageReceived = 1,
        ReliableMessageReceived = 2,
        ServerInitialized = 3,
        ServerInitFailed = 4,
        ServerClosed = 5,
        NewConnection = 6,
        ConnectionFailed = 7,
        Disconnected = 8
    }

    /// <summary>
    /// One event of a network: its type, the connection it concerns and either a text (Info, e.g.
    /// an address) or message bytes (MessageData). ErrorInfo says why a failure event happened
    /// and is not part of the byte form.
    ///
    /// Byte form (the relay protocol): [0] type, [1..2] connection id as Int16 little-endian,
    /// [3] payload kind (0 none, 1 Info as UTF-16 little-endian, 2 MessageData bytes), then the
    /// payload up to the end. Meta messages start with a byte of 200 or more: 201 + version byte
    /// announces the protocol version, 202 is a heartbeat.
    /// </summary>
    public class NetworkEvent
    {
        private const int HEADER_LENGTH = 4;
        private const byte PAYLOAD_NONE = 0;
        private const byte PAYLOAD_STRING = 1;
        private const byte PAYLOAD_BYTES = 2;
        private const byte META_FIRST = 200;

        private NetEventType mType;
        private ConnectionId mConnectionId;
        private string mInfo;
        private MessageDataBuffer mMessageData;
        private ErrorInfo mErrorInfo;

        public NetEventType Type { get { return mType; } }
        public ConnectionId ConnectionId { get { return mConnectionId; } }
        public string Info { get { return mInfo; } }
        public MessageDataBuffer MessageData { get { return mMessageData; } }
        public ErrorInfo ErrorInfo { get { return mErrorInfo; } }

        public NetworkEvent() : this(NetEventType.Invalid, ConnectionId.INVALID)
        {
        }

        public NetworkEvent(NetEventType type, ConnectionId id)
        {
            mType = type;
            mConnectionId = id;
        }

        public NetworkEvent(NetEventType type, ConnectionId id, string info) : this(type, id)
        {
            mInfo = info;
        }

        public NetworkEvent(NetEventType type, ConnectionId id, MessageDataBuffer messageData) : this(type, id)
        {
            mMessageData = messageData;
        }

        public NetworkEvent(NetEventType type, ConnectionId id, ErrorInfo errorInfo) : this(type, id)
        {
            mErrorInfo = errorInfo;
        }

        public void AttachError(ErrorInfo errorInfo)
        {
            mErrorInfo = errorInfo;
        }

        public static bool IsMetaEvent(byte[] data)
        {
            return data != null && data.Length > 0 && data[0] >= META_FIRST;
        }

        public static byte[] ToByteArray(NetworkEvent evt)
        {
            byte kind = PAYLOAD_NONE;
            int length = 0;
            if (evt.mMessageData != null)
            {
                kind = PAYLOAD_BYTES;
                length = evt.mMessageData.ContentLength;
            }
            else if (evt.mInfo != null)
            {
                kind = PAYLOAD_STRING;
                length = Encoding.Unicode.GetByteCount(evt.mInfo);
            }
            byte[] result = new byte[HEADER_LENGTH + length];
            result[0] = (byte)evt.mType;
            result[1] = (byte)evt.mConnectionId.id;
            result[2] = (byte)(evt.mConnectionId.id >> 8);
            result[3] = kind;
            if (kind == PAYLOAD_BYTES)
            {
                Array.Copy(evt.mMessageData.Buffer, evt.mMessageData.Offset, result, HEADER_LENGTH, length);
            }
            else if (kind == PAYLOAD_STRING)
            {
                Encoding.Unicode.GetBytes(evt.mInfo, 0, evt.mInfo.Length, result, HEADER_LENGTH);
            }
            return result;
        }

        /// <summary>
        /// Throws ArgumentException for a message shorter than the header or of an unknown
        /// payload kind.
        /// </summary>
        public static NetworkEvent FromByteArray(byte[] data)
        {
            if (data == null || data.Length < HEADER_LENGTH)
                throw new ArgumentException("Message too short to be a NetworkEvent.");
            NetEventType type = (NetEventType)data[0];
            ConnectionId id = new ConnectionId((short)(data[1] | (data[2] << 8)));
            int length = data.Length - HEADER_LENGTH;
            if (data[3] == PAYLOAD_NONE)
                return new NetworkEvent(type, id);
            if (data[3] == PAYLOAD_STRING)
                return new NetworkEvent(type, id, Encoding.Unicode.GetString(data, HEADER_LENGTH, length));
            if (data[3] == PAYLOAD_BYTES)
                return new NetworkEvent(type, id, new ByteArrayBuffer(data, HEADER_LENGTH, length));
            throw new ArgumentException("Unknown NetworkEvent payload kind " + data[3]);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("NetworkEvent type: ").Append(mType);
            sb.Append(", connection: ").Append(mConnectionId);
            if (mInfo != null)
                sb.Append(", info: ").Append(mInfo);
            if (mMessageData != null)
                sb.Append(", data length: ").Append(mMessageData.ContentLength);
            if (mErrorInfo != null)
                sb.Append(", error: ").Append(mErrorInfo);
            return sb.ToString();
        }
    }
}
