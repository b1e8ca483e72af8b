/*
 * Two enums track a peer's connection state and its signaling progress separately.
 */
namespace Braterel.Awrtc
{
    public enum PeerConnectionState
    {
        /// <summary>
        /// NotConnected is 0, so it is the default value.
        /// </summary>
        NotConnected,
        Connected,
        Closing,
        Closed
    }

    public enum PeerSignalingState
    {
        NotStarted,
        InSignaling,
        Successful,
        Failed
    }
}
