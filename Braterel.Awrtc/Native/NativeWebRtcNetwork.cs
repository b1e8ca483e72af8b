/*
 * Provides the data-only network for the native backend. The base class drives signaling and
 * peers, and this subclass supplies each new peer by building a PeerConfig and asking the factory
 * for a data peer.
 */
using Braterel.Awrtc.Base;


namespace Braterel.Awrtc.Native
{
    public class NativeWebRtcNetwork : AWebRtcNetwork
    {
        protected internal NativeWebRtcNetwork(CommonNetworkConfig signalingConfig, IAwrtcPeerFactory factory)
            : base(signalingConfig, factory)
        {

        }

        protected override IDataPeer CreatePeer(int id)
        {
            PeerConfig config = new PeerConfig(mNetworkConfig, mLog, id, Id);
            // With NativeAwrtcFactory as the factory, this returns null when the peer's ICE setup
            // fails.
            return Factory.CreateDataPeer(config);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
