using System;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// Makes the peers and local streams of a network. Create* return null when setup fails.
    /// </summary>
    public interface IAwrtcPeerFactory
    {
        IDataPeer CreateDataPeer(PeerConfig config);
        IMediaPeer CreateMediaPeer(PeerConfig peerConfig, MediaConfig mediaConfig);
        /// <summary>
        /// Calls result with the stream, or with an error message when it failed.
        /// </summary>
        void CreateMediaStream(MediaConfig config, SLogger baseLogger, Action<IInternalMediaStream, string> result);
        /// <summary>
        /// Told by a network when it is disposed.
        /// </summary>
        void OnNetworkDestroyed(IBasicNetwork network);
    }
}
