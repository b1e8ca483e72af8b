/*
 * Event argument types that ICall raises through CallEvent. Every subclass except ErrorEventArgs
 * passes its own fixed CallEventType to the base constructor, so a listener can switch on Type and
 * cast args to the matching subclass to read the payload. All properties have private setters and
 * are set only in the constructors, so an args object does not change after it is raised.
 */
using System;

namespace Braterel.Awrtc
{
    /// <summary>
    /// Type is set once by the constructor and is how a listener tells which subclass it has been
    /// given.
    /// </summary>
    public class CallEventArgs : EventArgs
    {
        public CallEventType Type { get; private set; }

        public CallEventArgs(CallEventType type)
        {
            Type = type;
        }
    }

    public class CallAcceptedEventArgs : CallEventArgs
    {
        /// <summary>
        /// The id of the connection the call was accepted on.
        /// </summary>
        public ConnectionId ConnectionId { get; private set; }

        public CallAcceptedEventArgs(ConnectionId id) : base(CallEventType.CallAccepted)
        {
            ConnectionId = id;
        }
    }

    public class CallEndedEventArgs : CallEventArgs
    {
        /// <summary>
        /// The id of the connection that ended.
        /// </summary>
        public ConnectionId ConnectionId { get; private set; }

        public CallEndedEventArgs(ConnectionId id) : base(CallEventType.CallEnded)
        {
            ConnectionId = id;
        }
    }

    /// <summary>
    /// Raised for ConnectionFailed, ListeningFailed and ConfigurationFailed. Without a message the
    /// event and error type name the fault.
    /// </summary>
    public class ErrorEventArgs : CallEventArgs
    {
        public CallErrorType ErrorType { get; private set; }
        public string ErrorMessage { get; private set; }

        public ErrorEventArgs(CallEventType type, CallErrorType errorType, string errorMessage = null) : base(type)
        {
            ErrorType = errorType;
            // A null message gets a generated one: for example, ConnectionFailed with Unknown
            // gives "ConnectionFailed (Unknown)". An empty string is not null, so it is kept as it
            // is.
            ErrorMessage = errorMessage ?? (type + " (" + errorType + ")");
        }
    }

    public class WaitForIncomingCallEventArgs : CallEventArgs
    {
        /// <summary>
        /// The address the call listens on.
        /// </summary>
        public string Address { get; private set; }

        public WaitForIncomingCallEventArgs(string address) : base(CallEventType.WaitForIncomingCall)
        {
            Address = address;
        }
    }

    public class MessageEventArgs : CallEventArgs
    {
        public ConnectionId ConnectionId { get; private set; }
        public string Content { get; private set; }
        public bool Reliable { get; private set; }

        public MessageEventArgs(ConnectionId id, string message, bool reliable) : base(CallEventType.Message)
        {
            ConnectionId = id;
            // Reliable tells which channel the text came in on.
            Content = message;
            Reliable = reliable;
        }
    }

    public class DataMessageEventArgs : CallEventArgs
    {
        public ConnectionId ConnectionId { get; private set; }
        public byte[] Content { get; private set; }
        public bool Reliable { get; private set; }

        /// <summary>
        /// The array is stored by reference, not copied.
        /// </summary>
        public DataMessageEventArgs(ConnectionId id, byte[] content, bool reliable) : base(CallEventType.DataMessage)
        {
            ConnectionId = id;
            Content = content;
            Reliable = reliable;
        }
    }

    /// <summary>
    /// ConnectionId.INVALID marks a frame of the local stream; any other id is that peer's remote
    /// frame.
    /// </summary>
    public class FrameUpdateEventArgs : CallEventArgs
    {
        public ConnectionId ConnectionId { get; private set; }
        public IFrame Frame { get; private set; }

        /// <summary>
        /// The frame reference is stored as given; per IFrame, whoever receives it disposes it.
        /// </summary>
        public FrameUpdateEventArgs(ConnectionId id, IFrame frame) : base(CallEventType.FrameUpdate)
        {
            ConnectionId = id;
            Frame = frame;
        }
    }

    public class AudioFramesEventArgs : CallEventArgs
    {
        public ConnectionId ConnectionId { get; private set; }
        public AudioFrames Frames { get; private set; }

        /// <summary>
        /// Frames is stored by reference, not copied.
        /// </summary>
        public AudioFramesEventArgs(ConnectionId id, AudioFrames frames) : base(CallEventType.AudioFrames)
        {
            ConnectionId = id;
            Frames = frames;
        }
    }

    public class RtcEventArgs : CallEventArgs
    {
        public RtcEvent Event { get; private set; }

        public RtcEventArgs(RtcEvent evt) : base(CallEventType.RtcEvent)
        {
            Event = evt;
        }
    }
}
