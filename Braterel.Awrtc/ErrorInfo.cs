/*
 * Carries the reason a network event failed. The constants are the messages the networks attach;
 * for example, LocalNetwork.Connect to an unknown address attaches new
 * ErrorInfo(CONNECTION_FAILED_ADDRESS_UNKNOWN), and StartServer on a taken address attaches
 * SERVER_INIT_FAILED_ADDRESS_IN_USE.
 */
namespace Braterel.Awrtc
{
    /// <summary>
    /// Why a network event failed; attached to failure events such as ConnectionFailed,
    /// ServerInitFailed, Disconnected and ServerClosed.
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// These are const, so their text is compiled into every assembly that uses them; after a
        /// change, rebuild those assemblies too.
        /// </summary>
        public const string CONNECTION_FAILED_ADDRESS_UNKNOWN = "Connection failed: no one is listening on the given address.";
        public const string SERVER_INIT_FAILED_ADDRESS_IN_USE = "Listening failed: the address is already in use.";
        public const string CONNECTION_FAILED_REQURED_CONNECTION_OFFLINE = "Connection failed: the signaling connection is offline.";
        public const string DISCONNECTED_REQURED_CONNECTION_OFFLINE = "Disconnected: the signaling connection went offline.";
        public const string SERVER_INIT_FAILED_REQURED_CONNECTION_OFFLINE = "Listening failed: the signaling connection is offline.";
        public const string SERVER_CLOSED_REQURED_CONNECTION_OFFLINE = "Listening stopped: the signaling connection went offline.";
        public const string CONNECTION_FAILED_TO_CONNECT_DIRECTLY = "Connection failed: the direct connection to the other side could not be established.";
        public const string INCOMING_CONNECTION_FAILED_TO_CONNECT_DIRECTLY = "Incoming connection failed: the direct connection to the other side could not be established.";
        public const string CONNECTION_FAILED_DUE_TO_PEER_CLOSED = "Connection failed: the peer closed during signaling.";
        public const string CONNECTION_FAILED_DUE_TO_SHUTDOWN = "Connection failed: the network was shut down.";
        public const string DISCONNECTED_DUE_TO_TIMEOUT = "Connection failed: signaling timed out.";

        /// <summary>
        /// Readonly and set only by the constructor, so an ErrorInfo never changes once it is
        /// attached to an event.
        /// </summary>
        private readonly string mErrorMessage;

        public string ErrorMessage
        {
            get { return mErrorMessage; }
        }

        /// <summary>
        /// Any string is accepted, including null; ErrorMessage and ToString then return null.
        /// </summary>
        public ErrorInfo(string errorMessage)
        {
            mErrorMessage = errorMessage;
        }

        public override string ToString()
        {
            // Returns the bare message, so logging an ErrorInfo prints the same text as
            // ErrorMessage.
            return mErrorMessage;
        }
    }
}
