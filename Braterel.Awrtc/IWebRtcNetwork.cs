using Braterel.Awrtc.Base;

namespace Braterel.Awrtc
{
    /// <summary>
    /// A network whose connections are direct WebRTC connections.
    /// </summary>
    public interface IWebRtcNetwork : IBasicNetwork
    {
        /// <summary>
        /// Bytes not yet sent on that connection, or -1 for an unknown id.
        /// </summary>
        int GetBufferedAmount(ConnectionId id, bool reliable);
    }
}
